using System;

using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Holds data for a face profile
	/// This class is used for all face profile infos that are saved in
	/// the activity files.
	/// </summary>
	[Serializable]
	public class FaceProfileInfo : IOwnedDataSerializable
	{
		#region Attributes and properties
		public Guid GUID;
		public bool Active = true;
		#endregion
		
		#region Construction
		public FaceProfileInfo(Guid guid)
		{
			GUID = guid;
		}
		#endregion

		#region Serialization functions
		public void SerializeOwnedData(SerializationWriter writer, object context)
		{
			writer.WriteOptimized(3);
			writer.Write(Active);
			writer.Write(GUID);
		}
		public void DeserializeOwnedData(SerializationReader reader, object context)
		{
			int stateToDeserialize = reader.ReadOptimizedInt32();
			switch (stateToDeserialize)
			{
				case 1:
					Active = reader.ReadBoolean();
					reader.ReadOptimizedInt32(); // no meaning - only used to get rid of all old files
					break;
				case 2:
					Active = reader.ReadBoolean();
					reader.ReadOptimizedInt32(); // no meaning - only used to get rid of all old files
					GUID = reader.ReadGuid();
					break;
				case 3:
					Active = reader.ReadBoolean();
					GUID = reader.ReadGuid();
					break;
				default:
					break;
			}

		}
		#endregion

	}
}
