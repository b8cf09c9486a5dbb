using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Class for storing a double list.
	/// Providing a "Callback" mechanism for the "setting of a value".
	/// </summary>
	[Serializable]
	public class DoubleList: System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Delegate to call if a double value is changed within the list
		/// </summary>
		public delegate void ValueSetDelegate();
		
		/// <summary>
		/// delegate to call if a value has been changed
		/// </summary>
		public ValueSetDelegate Callback;

        /// <summary>
        /// Gets or sets the list itself
        /// </summary>
		public double[] TheList;
			
		/// <summary>
		/// Creates a new list with the given "size"
		/// </summary>
		/// <param name="size"></param>
		public DoubleList(int size)
		{
			TheList = new double[size];
		}

        /// <summary>
        /// Used for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DoubleList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            TheList = (double[])info.GetValue("TheList", typeof(double[]));
        }

        /// <summary>
        /// For serialization of the member variables
        /// </summary>
        /// <param name="info">the serialization info</param>
        /// <param name="context">the serialization context</param>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // serialize own member data
            info.AddValue("TheList", TheList);
        }

        /// <summary>
		/// Indexed access to the position 
		/// </summary>
		/// <value>Index</value>
		public double this[int index] 
		{
			set
			{
				TheList[index] = value;
				if (Callback != null)
					Callback();
			}
			get
			{
				return TheList[index];
			}
		}

        /// <summary>
		/// Length of the list
		/// </summary>
		public int Length
		{
			get
			{
				return TheList.Length;
			}
		}
	}
}
