/*
 * Records insertions and removals made to an activity cycle as a list of ActivityModificationInfo
 * entries, each tagged with its type and index, and replays them onto a copy of a cycle.
 * RemoveActivity cancels a matching earlier entry instead of stacking a removal on it.
 * CreateModifiedActvityCycle applies Modified replacements first, then Added and Removed entries
 * in recorded order. The list is written and read with a version tag through the owned-data
 * serialization calls.
 */
using System;
using System.Collections.Generic;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable()]
	public class ActivitityModificationList
	{
		private List<ActivityModificationInfo> TheList = new List<ActivityModificationInfo>();

		public ActivitityModificationList()
		{
		}
		public void InsertActvitity(Activity act, int atIndex)
		{
			ActivityModificationInfo ami = new ActivityModificationInfo(ActivityModificationInfo.ModifiedEnum.Added, act, atIndex);
			TheList.Add(ami);
		}
		/// <summary>
		/// Example: InsertActvitity(act, 2) then RemoveActivity(2) finds the Added entry at 2 and
		/// drops it, so nothing is replayed for that slot; RemoveActivity(5) with no entry at 5
		/// records a Removed entry instead.
		/// </summary>
		public void RemoveActivity(int atIndex)
		{
			// see if the addition exists with same index, if so remove it
			int removalIndex = TheList.FindIndex(delegate(ActivityModificationInfo ami)
			{
				return ami.ActivityIndex == atIndex && ami.ModificationType != ActivityModificationInfo.ModifiedEnum.Removed;
			});
			if (removalIndex >= 0)
			{
				TheList.RemoveAt(removalIndex);

				// decrease index of elements with higher index
				for (int i = 0; i < TheList.Count; i++)
				{
					// Removing the entry closes its slot, so later entries must move down one to
					// keep pointing at the same activities.
					if (TheList[i].ActivityIndex > atIndex)
					{
						TheList[i].ActivityIndex--;
					}
				}
			}
			else
			{
				TheList.Add(new ActivityModificationInfo(ActivityModificationInfo.ModifiedEnum.Removed, null, atIndex));
			}
		}

		public ActivityCycle CreateModifiedActvityCycle(ActivityCycle cycle)
		{
			// Guid.Empty makes the constructor generate a fresh guid, so the result never shares
			// the source cycle's guid.
			ActivityCycle newCycle = new ActivityCycle(Guid.Empty);
			newCycle.AddRange(cycle.GetRange());
			int i = 0;
			for (; i < TheList.Count; i++)
			{
				ActivityModificationInfo.ModifiedEnum modType = TheList[i].ModificationType;
				if(modType == ActivityModificationInfo.ModifiedEnum.Modified)
				{
					newCycle[TheList[i].ActivityIndex] = TheList[i].TheActivity;
				}
			}
			// Entries are applied in recorded order, so each index refers to the list as already
			// changed by the entries before it.
			for (i = 0; i < TheList.Count; i++)
			{
				switch(TheList[i].ModificationType)
				{
					case (ActivityModificationInfo.ModifiedEnum.Added):
						newCycle.InsertActivity(TheList[i].ActivityIndex, TheList[i].TheActivity);
						break;
					case (ActivityModificationInfo.ModifiedEnum.Removed):
						newCycle.RemoveAt(TheList[i].ActivityIndex);
						break;
					default:
						break;
				}
			}
			return newCycle;
		}
		public int Count
		{
			get
			{
				return TheList.Count;
			}
		}

		#region IOwnedDataSerializable Members

		public void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}

		public void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}
		private void Serialize(SerializationWriter writer, object context)
		{
			try
			{
				writer.WriteOptimized((short)1); // version
				writer.WriteOptimized(TheList.Count);
				for (int i = 0; i < TheList.Count; i++ )
				{
					writer.WriteObject(TheList[i]);
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
				throw;
			}
		}

		/// <summary>
		/// Entries are appended to the existing list; a version other than 1 reads nothing past the
		/// version tag.
		/// </summary>
		private void Deserialize(SerializationReader reader, object context)
		{
			short version = reader.ReadOptimizedInt16();
			switch(version)
			{
				case (1):
					int count = reader.ReadOptimizedInt32();
					ActivityModificationInfo newActvityModInfo = null;
					for (int i = 0; i < count; i++)
					{
						newActvityModInfo = (ActivityModificationInfo)reader.ReadObject();
						this.TheList.Add(newActvityModInfo);
					}
					break;
				default:
					break;
			}
		}

		#endregion

	}
}
