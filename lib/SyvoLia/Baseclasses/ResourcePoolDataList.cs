using System;
using System.Collections;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Container to hold graphical resource pools
	/// </summary>
	[Serializable]
	public class ResourcePoolDataList : ArrayList
	{
		/// <summary>
		/// Indexer to the Resource pools held inside the container
		/// </summary>
		public new ResourcePoolData this[int index]
		{
			get{ return (ResourcePoolData)base[index]; }
		}

		/// <summary>
		/// Find resource pool based in the global id
		/// </summary>
		public ResourcePoolData FindPool(System.Guid guid)
		{
			int i = 0;
			for(;i<base.Count;i++)
			{
				if(this[i].GUID == guid)
				{
					break;
				}
			}
			if(i<base.Count)
			{
				return this[i];
			}
			return null;
		}

		/// <summary>
		/// Check if all values are valid
		/// </summary>
		public bool Verify(out string error)
		{
			string errTmp = "";
			error = "";
			for(int i=0;i<this.Count;i++)
			{
				if(!this[i].Verify(out errTmp))
				{
					error +=  string.Format("Resource pool {0} has error:{1}", this[i].Name, errTmp);

				}

			}
			if(error != "")
			{
				return false;
			}

			return true;
		}
		/// <summary>
		/// Make statistical logging
		/// </summary>
		public bool SaveOutputData
		{
			get{ return this.saveOutputData; }
			set
			{
				saveOutputData = value;
				for(int i=0;i<Count;i++)
				{
					this[i].SaveOutputData = value;
				}
			}
		}

		public void OperatorCostListChanged(OperatorCostList list)
		{
			for(int i=0; i<Count; i++)
			{
				if(!this[i].OperatorCostGuid.Equals(Guid.Empty))
				{
					OperatorCost cost = list.FindOperatorCost(this[i].OperatorCostGuid);
					if(cost == null)
					{
						this[i].OperatorCostGuid = Guid.Empty;
					}
				}
			}
		}
		public void reset()
		{
			for(Int32 i=0;i<Count;i++)
			{
				this[i].reset();
			}
		}
		private bool saveOutputData = false;
	}
}
