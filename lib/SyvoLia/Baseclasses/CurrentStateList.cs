using System;
using System.Linq;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Summary: Class to hold ids for segments or edges together with a vehicle length (position). 
    /// Note that the negative node ids are reserved for predefined plans, a node with a positive id
    /// is a segment
    /// </summary>
    public class CurrentState
    {
        /// <summary>The id of the segment or plan</summary>
        public int ID;
        /// <summary>The current length of the act.e vehicle on the node</summary>
        public double Length;
        /// <summary>
        /// true means the length is calulated from the plan entry side and not 
        /// from the side the node is left (default)
        /// false means the length is calculated from the plan leaving end.
        /// </summary>
        public bool FromStart;

        public CurrentState()
        {
            ID = 0;
            Length = 0.0;
            FromStart = true;
        }
        public CurrentState(int id, double length)
        {
            ID = id;
            Length = length;
            FromStart = true;
        }

        public CurrentState(int id, double length, bool fromStart)
        {
            ID = id;
            Length = length;
            FromStart = fromStart;
        }


    }
    /// <summary>
    /// Summary: List of CurrentState items
    /// </summary>
   public class CurrentStateList
   {
       // List of state items
       public List<CurrentState> csList;

       public CurrentStateList()
       {
           csList = new List<CurrentState>();
       }
       /// <summary>
       /// Indexed access to the position
       /// </summary>
       /// <value>Index</value>
      public CurrentState this[int index]
        {
            // Indexed access to the collection object
            get
            {
                return csList[index];
            }
            set
            {
                csList[index] = value;
            }
        }

      /// <summary>
      /// Add state-object to the list
      /// </summary>
      /// <param name="state">obect to be added</param>
      public void Add(CurrentState state)
      {
          csList.Add(state); 
      }

      /// <summary>
      /// create and add a new entry
      /// </summary>
      /// <param name="id">node id</param>
      /// <param name="length">length on node</param>
      public void Add(int id, double length)
      {
          csList.Add(new CurrentState(id, length));
      }
       /// <summary>
       /// create and add a new entry
       /// </summary>
       /// <param name="id">node id</param>
       /// <param name="length">length on node</param>
       /// <param name="fromStart">true means the length is calulated from the plan entry side and not from the side the node is left</param>
         public void Add(int id, double length, bool fromStart)
        {
            csList.Add(new CurrentState(id, length, fromStart));
        }
        /// <summary>
        /// Clear the list
        /// </summary>
         public void Clear()
      {
          csList.Clear();
      }

      /// <summary>
      /// no of entries in the list
      /// </summary>
      public int Count
      {
          get
          {
              return csList.Count;
          }
      }
   }
}
