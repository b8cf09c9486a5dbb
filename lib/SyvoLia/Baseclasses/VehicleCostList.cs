/*
 * Holds VehicleCost entries in an ArrayList. Through ISerializable it stores a count under
 * "vclCount" and one entry per index under "vcCost{i}". Lookups return the first entry with the
 * given ID or an exactly equal name, or null.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class VehicleCostList : ArrayList, ISerializable
	{
		public VehicleCostList()
		{

		}

		#region ISerializable Members

		protected VehicleCostList(SerializationInfo info, StreamingContext context)
		{
			int Count = info.GetInt32("vclCount");
			// Uses base.Add, which skips the type check in the overridden Add; the cast already
			// makes each entry a VehicleCost.
			for(int i = 0; i < Count; i++)
				base.Add((VehicleCost)info.GetValue(String.Format("vcCost{0}",i), typeof(VehicleCost)));
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("vclCount", this.Count);
			for(int i = 0; i < this.Count; i++)
				info.AddValue(string.Format("vcCost{0}",i), ((VehicleCost)base[i]));
		}

		#endregion

		/// <summary>
		/// Rejects anything that is not a VehicleCost, including null, and returns the new entry's
		/// index.
		/// </summary>
		public override int Add(object value)
        {
            if (!(value is VehicleCost))
            {
                throw new Exception("Only vehicle cost classes can be added to this collection!");
            }

            base.Add(value);
            return Count - 1;
		}

		/// <summary>
		/// Always succeeds with an empty message.
		/// </summary>
		public bool Verify(out string Error)
		{
			Error = "";
			return true;
		}

		public VehicleCost FindVehicleCost(int id)
		{
			for (int i = 0; i < this.Count; ++i)
				if (this[i].ID == id)
					return this[i];	
			return null;
		}

		public VehicleCost FindVehicleCost(string name)
		{
			for (int i = 0; i < this.Count; ++i)
				if (this[i].Name == name)
					return this[i];	
			return null;
		}

		public new VehicleCost this[int index]
		{
			get{return (VehicleCost)base[index];}
		}

		public static bool EventsEnabled = true;
	}
}
