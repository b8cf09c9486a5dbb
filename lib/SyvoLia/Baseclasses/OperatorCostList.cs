/*
 * Holds OperatorCost entries in a generic list. Through ISerializable it stores a count under
 * "oclCount" and one entry per index under "ocCost{i}". Lookups return the first entry with the
 * given ID or GUID, or null when none matches.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class OperatorCostList : List<OperatorCost>, ISerializable
	{
		public OperatorCostList()
		{
		}


		#region ISerializable Members
	
		protected OperatorCostList(SerializationInfo info, StreamingContext context)
		{
			int Count = info.GetInt32("oclCount");
			for(int i = 0; i < Count; i++)
				Add((OperatorCost)info.GetValue(String.Format("ocCost{0}",i), typeof(OperatorCost)));
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("oclCount", this.Count);
			for(int i = 0; i < this.Count; i++)
				info.AddValue(string.Format("ocCost{0}",i), this[i]);
		}

		#endregion
		/// <summary>
		/// Stops at the first cost whose Verify fails and prefixes its messages with that cost's
		/// Name. An empty list passes.
		/// </summary>
		public bool Verify(out String Error)
		{
			Error = "";
			for (int i = 0; i < this.Count; i++)
			{
				String error;
				if (!this[i].Verify(out error))
				{
					Error = String.Format("Operator cost {0} has error:\n{1}", this[i].Name, error);
					return false;
				}
			}
			return true;
		}

		public OperatorCost FindOperatorCost(int id)
		{
			for (int i = 0; i < this.Count; i++)
				if (this[i].ID == id)
					return this[i];	
			return null;
		}
		public OperatorCost FindOperatorCost(Guid guid)
		{
			for (int i = 0; i < this.Count; i++)
				if (this[i].GUID.Equals(guid))
					return this[i];	
			return null;
		}
		/// <summary>
		/// Hides the List indexer with a getter only, so assigning by index through an
		/// OperatorCostList reference does not compile.
		/// </summary>
		public new OperatorCost this[int index]
		{
			get{return base[index];}
		}

		public static bool EventsEnabled = true;
	}
}
