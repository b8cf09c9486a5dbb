/*
 * ChangeList holds a start value plus a series of ChangeItems, each pairing a date with the value
 * that applies from it, and an Enable switch. Serialization stores the list, start value and
 * switch under a version key. Verify checks that dates never go backwards, and IsEqual compares
 * two lists entry by entry.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    #region Changelist
    [Serializable]
    public class ChangeList : ISerializable
    {
        public delegate void ChangeDelegate(object newValue);
        #region Members
        /// <summary>
        /// If this is an integer change the workspeed changes linearly between two changepoints, otherwise there is an instant 
        /// change when the current time passes a changepoint
        /// </summary>
        public enum ChangeTypeEnum { IntegerChange, InstantChange };
        /// <summary>
        /// GetObjectData does not write ChangeType, so after deserialization it holds its default,
        /// IntegerChange.
        /// </summary>
        public ChangeTypeEnum ChangeType;
        #endregion

        public ChangeList()
        {

        }

        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("pVersion", 1);
            info.AddValue("pList", ChangeItemList);
            info.AddValue("pStart", StartValue);
            info.AddValue("pEnable", Enable);
        }

        /// <summary>
        /// A missing "pVersion" makes GetInt32 throw. Any version other than 1 leaves the field
        /// initializers in place: an empty list, a StartValue of 100 and Enable false.
        /// </summary>
        protected ChangeList(SerializationInfo info, StreamingContext context)
        {
            int version = info.GetInt32("pVersion");
            switch (version)
            {
                case 1:
                    ChangeItemList = (List<ChangeItem>)info.GetValue("pList", typeof(List<ChangeItem>));
                    StartValue = info.GetValue("pStart", typeof(object));
                    Enable = info.GetBoolean("pEnable");
                    break;
            }
        }

        #endregion

        public bool Enable;
        
        public List<ChangeItem> ChangeItemList = new List<ChangeItem>();
        
        /// <summary>
        /// Boxed int 100. IsEqual compares it with object.Equals, so a boxed int 100 equals another
        /// boxed int 100 but not a boxed double 100.0.
        /// </summary>
        public object StartValue = (object)100;
        
        /// <summary>
        /// Walks the items once, comparing each date with the one before it. Equal dates pass, and
        /// a list of zero or one item always passes. For example, dates of day 1, day 3 and day 2
        /// fail at the third item.
        /// </summary>
        public bool Verify(out string error)
        {


            error = "";
            if (ChangeItemList.Count > 1)
            {
                DateTime comparetime = DateTime.MinValue;
                for (int i = 0; i < ChangeItemList.Count; i++)
                {
                    if (ChangeItemList[i].DateChange < comparetime)
                    {
                        error += String.Format("The date for a change is less than the precieding one!\n");
                        break;
                    }
                    comparetime = ChangeItemList[i].DateChange;
                }
            }

            if (error == "")
                return true;
            else
                return false;
        }

        public void Clear()
        {
            ChangeItemList.Clear();
        }
        public void Add(ChangeItem ci)
        {
            ChangeItemList.Add(ci);
        }

        public int Count
        {
            get
            {
                return ChangeItemList.Count;
            }
        }

        public ChangeItem this[int index]
        {
            get
            {
                return ChangeItemList[index];
            }
        }

        /// <summary>
        /// Lists are equal only when the start value, Enable and every item's date and value match
        /// at the same position. ChangeType is not compared.
        /// </summary>
        public bool IsEqual(ChangeList obj2)
        {
            if (obj2 == null)
                return false;

            if (Count != obj2.Count)
            {
                return false;
            }

            if (!object.Equals(StartValue, obj2.StartValue) || Enable != obj2.Enable)
            {
                return false;
            }

            for (int j = 0; j < this.Count; j++)
            {
                if (this[j].DateChange != obj2[j].DateChange || !object.Equals(this[j].NewValue, obj2[j].NewValue))
                {
                    return false;
                }
            }

            return true;
        }
    }
    #endregion
    #region ChangeItem
    [Serializable]
    public class ChangeItem
    {
        public DateTime DateChange;
        /// <summary>
        /// Both constructors overwrite this default of 50.
        /// </summary>
        public object NewValue = (object)50;

        public ChangeItem(DateTime date, int newPerformance)
        {
            DateChange = date;
            NewValue = newPerformance;
        }

        public ChangeItem(DateTime date, object newValue)
        {
            DateChange = date;
            NewValue = newValue;
        }
    }
    #endregion
}
