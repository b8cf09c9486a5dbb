using System;
using Framework;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable()]
	public class ActivityModificationInfo : IOwnedDataSerializableAndRecreatable
	{
		public enum ModifiedEnum
		{
			Modified = 0,
			Added,
			Removed
		}

		public ModifiedEnum ModificationType;
		public Activity TheActivity;
		public int ActivityIndex;

		/// <summary>
		/// Can be used to keep track of modifications done to activities.
		/// </summary>
		/// <param name="modificationType">Type of modification done</param>
		/// <param name="act">Pointer to activity being modified</param>
		/// <param name="actIndex">An index to a place where the activity exists</param>
		public ActivityModificationInfo(ModifiedEnum modificationType, Activity act, int actIndex)
		{
			ModificationType = modificationType;
			TheActivity = act;
			ActivityIndex = actIndex;
		}

		#region IOwnedDataSerializable Members

		public virtual void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}

		public virtual void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}
		private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized((short)1); // version
			writer.WriteOptimized((int) ModificationType); 
			writer.WriteObject(TheActivity);
			writer.WriteOptimized(ActivityIndex); 
		}

		private void Deserialize(SerializationReader reader, object context)
		{
			short version = reader.ReadOptimizedInt16();
			switch(version)
			{
				case (1):
					ModificationType = (ModifiedEnum)reader.ReadOptimizedInt32();
					TheActivity = (Activity)reader.ReadObject();
					ActivityIndex = reader.ReadOptimizedInt32();
					break;
				default:
					break;
			}
		}

		#endregion

	}
}
