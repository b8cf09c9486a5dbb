/*
 * Records a count and a desired value for each resource pool GUID, and compares two such lists
 * without regard to order.
 */
using System;
using System.Collections;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class ResourcePoolInformationList : ArrayList
	{
		public ResourcePoolInformation FindPool(Guid guid)
		{
			int i = 0;
			while(i < base.Count && ((ResourcePoolInformation)base[i]).ResourcePoolGuid != guid)
				i++;
			if( i < base.Count)
				return (ResourcePoolInformation)base[i];
			return null;
		}

        public new ResourcePoolInformation this[int index]
		{
			get{return (ResourcePoolInformation)base[index];}
		}

		/// <summary>
		/// Lists of different lengths differ, and a null obj2 returns false. Otherwise each entry
		/// here is looked up in obj2 by GUID, and the first match must agree on Count, Desired and
		/// GUID.
		/// </summary>
		public bool IsEqual(ResourcePoolInformationList obj2)
		{
			if (obj2 == null || Count != obj2.Count)
				return false;
			for (int i = 0; i < this.Count; i++)
			{
				int j = 0;
				while (j < obj2.Count && !obj2[j].ResourcePoolGuid.Equals(this[i].ResourcePoolGuid))
				{
					j++;
				}
				if (j >= obj2.Count)
					return false;
				if (this[i].IsEqual(obj2[j]) == false)
					return false;
			}
			return true;
		}
	}

	[Serializable]
	public class ResourcePoolInformation
	{
		public int Count = 0;
		public int Desired  = 0;
		public Guid	ResourcePoolGuid;

		/// <summary>
		/// Desired is not set here and starts at 0.
		/// </summary>
		public ResourcePoolInformation(Guid resourcePoolGuid, int count)
		{
			this.Count = count;
			this.ResourcePoolGuid = resourcePoolGuid;
		}

		public bool IsEqual(ResourcePoolInformation obj2)
		{
			if (Count == obj2.Count && Desired == obj2.Desired &&
				this.ResourcePoolGuid.Equals(obj2.ResourcePoolGuid))
				return true;
			return false;
		}
	}
}
