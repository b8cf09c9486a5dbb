/*
 * Reads activity cycle data stored in older binary layouts and turns it into the current
 * ActivityCycle type. The ISerializable constructor first tries an optional legacy
 * "alVersion"/"galdata" block and silently ignores any failure there, then reads the
 * "ActivityCycleVersion"/"gactData" pair and throws unless the version is 2. Serialize writes
 * encoding version 8, while Deserialize accepts several historic encodings and hands trailing
 * header data to DeserializeOldFormat. Instance IDs come either from UniqueID.GetID or from the
 * stream, in which case the loaded value is also passed to UniqueID.SetMinID.
 * ActivityCycleListOldFormat is an ArrayList that also tracks a default GUID.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

using Framework.Serialization;

namespace SyvoLia.Baseclasses.OldFormat
{
	/// <summary>
	/// Holds an Arraylist of activities and provides other 
	/// informations like name, guid, etc.
	/// </summary>
	[Serializable]
	public class ActivityCycleOldFormat : ISerializable, IOwnedDataSerializableAndRecreatable
	{
		#region Enums
		public enum ActivityListTypeEnum
		{
			Development,
			Production
		}
		
		#endregion
		
		#region Attributes and properties
		private string name = "New activity cycle";
		private Guid guid = Guid.Empty;

		public ArrayList Activities = new ArrayList();
		
		public int[] AmountPerTurnInPercent;

		public int UniqueInstanceID = -1;

		public ActivityListTypeEnum ActivityListType;

        /// <summary>
        /// Read and written in the stream header next to the name and GUID.
        /// </summary>
        bool UseActiveFaceProfiles;

		#endregion

		#region Construction

		public ActivityCycleOldFormat()
		{
			guid = Guid.NewGuid();
			UniqueInstanceID = UniqueID.GetID();
		}

		/// <summary>
		/// A Guid.Empty argument is replaced by a new Guid, so this constructor never leaves the
		/// cycle with an empty GUID.
		/// </summary>
		public ActivityCycleOldFormat(Guid newGuid)
		{
			if (newGuid == Guid.Empty)
			{
				guid = Guid.NewGuid();
			}
			else
			{
				guid = newGuid;
			}
			UniqueInstanceID = UniqueID.GetID();
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Stores version marker 2 plus the Serialize output (encoding 8) as a byte array, which is
		/// the only pairing the protected constructor accepts.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ActivityCycleVersion", 2);
			SerializationWriter gwriter = new SerializationWriter();
            Serialize(gwriter, null);
			info.AddValue("gactData",gwriter.ToArray());
			gwriter.Close();
		}

		protected ActivityCycleOldFormat(SerializationInfo info, StreamingContext context)
		{
			// read graphic data
			int version = 0;
			// A missing "alVersion" key, a wrong value or the explicit throw below all land in the
			// empty catch, so the legacy block is optional and never stops loading.
			try
			{
                version = info.GetInt32("alVersion");
				if (version == 2)
				{
					byte[] graphdata = (byte[])info.GetValue("galdata",typeof(byte[]));
					SerializationReader greader = new SerializationReader(graphdata);
					this.DeserializeOldFormat(greader, null);
					greader.Close();
				}
				else
				{
					throw (new System.Exception("Wrong version number for ActivityOldFormat List. Obtain a new version of SyvoLia and try again!"));
				}
			}
			catch
			{
				// old file structure
			}

			// newest file structure
			version = info.GetInt32("ActivityCycleVersion");
			// Data from GetObjectData carries 2 here, so "gactData" is decoded. If a legacy block
			// was read above, this decode overwrites its header fields.
			switch (version)
			{
				case 2:
					byte[] gactData = (byte[])info.GetValue("gactData", typeof(byte[]));
					SerializationReader greader = new SerializationReader(gactData);
					this.Deserialize(greader, null);
					greader.Close();
					break;
				default:
					throw new System.Exception("Version not supported for graphic activity");
			}
		}

		#endregion



		/// <summary>
		/// Each entry in Activities must be an ActivityOldFormat, or the cast throws. The list type
		/// is mapped by its numeric value, and the same AmountPerTurnInPercent array instance is
		/// shared with the new object.
		/// </summary>
		public ActivityCycle ConvertToNewFormat()
		{
			ActivityCycle newAC = null;
			newAC = new ActivityCycle(guid);
			for(int i = 0; i < Activities.Count; i++)
			{
				newAC.Activities.Add(((ActivityOldFormat)Activities[i]).ConvertToNewFormat());
			}
			newAC.ActivityListType = (SyvoLia.Baseclasses.ActivityCycle.ActivityListTypeEnum)this.ActivityListType;
			newAC.AmountPerTurnInPercent = AmountPerTurnInPercent;
			newAC.Name = name;
			newAC.UniqueInstanceID = UniqueInstanceID;
			return newAC;
		}

		#region Serialization functions
		public virtual void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}
		public virtual void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}
		/// <summary>
		/// The field order must match the case 8 branch of Deserialize: name, flag, GUID, ID as a
		/// plain Int32, activity count and objects, list type, then amounts. A null Activities list
		/// is written as count 0.
		/// </summary>
		private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized((short)8); // data encoding version
			writer.Write(name);
			writer.Write(this.UseActiveFaceProfiles);
			writer.Write(guid);
			writer.Write(this.UniqueInstanceID);
			
			writer.WriteOptimized(Activities == null ? 0 : Activities.Count);
			if (Activities != null && Activities.Count > 0)
			{
				for (int i=0; i<Activities.Count; i++) 
				{
					writer.WriteObject(Activities[i]);
				}
			}
			writer.WriteOptimized((int)ActivityListType);
			writer.WriteOptimized(AmountPerTurnInPercent);
		}

		/// <summary>
		/// Encoding 3 has no header fields. Encodings 6 and 7 read an extra integer after the
		/// activities, as optimized and as plain Int32 respectively. Encodings 4, 5 and 8 share the
		/// current layout. Any other value leaves every field unchanged.
		/// </summary>
		private void Deserialize(SerializationReader reader, object context)
		{
			short stateToDeserialize = reader.ReadOptimizedInt16();
			switch (stateToDeserialize)
			{
				case 3:		// old format
					{
						int num1 = reader.ReadOptimizedInt32();
						for (int i = 0; i < num1; i++)
						{
							Activities.Add((ActivityOldFormat)reader.ReadObject());
						}

						// Read only to move the reader past it. The value is discarded.
						int num2 = reader.ReadOptimizedInt32(); // old pull mode

						this.ActivityListType = (ActivityCycleOldFormat.ActivityListTypeEnum)reader.ReadOptimizedInt32();
						this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();
						// Encoding 3 data may carry a header block after the amounts, and that
						// block uses the older numbering of DeserializeOldFormat.
						if (reader.BytesRemaining > 0)
						{
							DeserializeOldFormat(reader, context);
						}
					}
					break;
				case 6:
					{
						name = reader.ReadString();
						UseActiveFaceProfiles = reader.ReadBoolean();
						guid = reader.ReadGuid();
						this.UniqueInstanceID = reader.ReadOptimizedInt32();
						UniqueID.SetMinID( UniqueInstanceID );
						int num1 = reader.ReadOptimizedInt32();
						for (int i = 0; i < num1; i++)
						{
							Activities.Add((ActivityOldFormat)reader.ReadObject());
						}
						int num2 = reader.ReadOptimizedInt32();

						this.ActivityListType = (ActivityCycleOldFormat.ActivityListTypeEnum)reader.ReadOptimizedInt32();
						this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();
					}
					break;
				case 7:
					{
						name = reader.ReadString();
						UseActiveFaceProfiles = reader.ReadBoolean();
						guid = reader.ReadGuid();
						this.UniqueInstanceID = reader.ReadInt32();
						UniqueID.SetMinID( UniqueInstanceID );
						int num1 = reader.ReadOptimizedInt32();
						for (int i = 0; i < num1; i++)
						{
							Activities.Add((ActivityOldFormat)reader.ReadObject());
						}
						int num2 = reader.ReadInt32();

						this.ActivityListType = (ActivityCycleOldFormat.ActivityListTypeEnum)reader.ReadOptimizedInt32();
						this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();
						break;
					}
				case 8:
				case 4:
				case 5:
				{
					name = reader.ReadString();
					UseActiveFaceProfiles = reader.ReadBoolean();
					guid = reader.ReadGuid();
					this.UniqueInstanceID = reader.ReadInt32();
					UniqueID.SetMinID( UniqueInstanceID );
					int nu = reader.ReadOptimizedInt32();
					for (int i = 0; i < nu; i++)
					{
						this.Activities.Add((ActivityOldFormat)reader.ReadObject());
					}
					this.ActivityListType = (ActivityCycleOldFormat.ActivityListTypeEnum)reader.ReadOptimizedInt32();
					this.AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();
				}
					break;
				default:
					break;
			}
		}


		/// <summary>
		/// Header-only layouts. Versions 1 to 4 store no ID, so a fresh one comes from
		/// UniqueID.GetID. Version 5 reads the stored ID. Version 1 skips a leading integer, and
		/// version 3 also carries the list type.
		/// </summary>
		private void DeserializeOldFormat(SerializationReader reader, object context)
		{
			short stateToDeserialize = reader.ReadOptimizedInt16();
			switch (stateToDeserialize)
			{
				case 1:
					{
						reader.ReadOptimizedInt32(); // NumTimesUsedAsTemplate
						name = reader.ReadString();
						UseActiveFaceProfiles = reader.ReadBoolean();
						guid = reader.ReadGuid();
						UniqueInstanceID = UniqueID.GetID();
					}
					break;
				case 2:
				case 4:
					{
						name = reader.ReadString();
						UseActiveFaceProfiles = reader.ReadBoolean();
						guid = reader.ReadGuid();
						UniqueInstanceID = UniqueID.GetID();
					}
					break;
				case 3:
					{
						name = reader.ReadString();
						UseActiveFaceProfiles = reader.ReadBoolean();
						guid = reader.ReadGuid();
						this.ActivityListType = (ActivityCycleOldFormat.ActivityListTypeEnum)reader.ReadOptimizedInt32();
						UniqueInstanceID = UniqueID.GetID();
					}
					break;
				case 5:
					{
						name = reader.ReadString();
						UseActiveFaceProfiles = reader.ReadBoolean();
						guid = reader.ReadGuid();
						this.UniqueInstanceID = reader.ReadOptimizedInt32();
						UniqueID.SetMinID( UniqueInstanceID );
					}
					break;
				default:
					break;
			}
		}
		#endregion
	}

	#region ArrayList for ActivityCycles
	[Serializable]
	public class ActivityCycleListOldFormat : ArrayList
	{
		#region Attributes and properties
		private Guid useAsDefaultGUID = Guid.Empty;
		/// <summary>
		/// The indexer casts to the new ActivityCycle type, so storing any other object makes reads
		/// throw InvalidCastException.
		/// </summary>
		public ActivityCycle this[int index]{ get { return (ActivityCycle)base[index]; } set { base[index] = value; } } 
		public Guid DefaultGuidForNewSections
		{
			get {return useAsDefaultGUID;}
			// Guid.Empty is always accepted. Any other value is kept only if some cycle in the
			// list has that GUID, and otherwise the default is reset to Empty.
			set
			{
				if (value == Guid.Empty)
				{
					useAsDefaultGUID = value;
				}
				else
				{
					if (this.Count == 0)
					{
						useAsDefaultGUID = Guid.Empty;
					}
					// Linear search: for a list of two cycles where neither matches, i ends at 2,
					// which equals Count, so Empty is stored. For an empty list the loop stops at
					// once with i = 0.
					int i = 0;
					for (i = 0; ((i < this.Count) && (this[i].GUID != value)); i++)
					{ }
					if (i < this.Count)
					{
						useAsDefaultGUID = value;
					} 
					else
					{
						useAsDefaultGUID = Guid.Empty;
					}
				}
			}
		}
		#endregion
		
		#region Construction
		public ActivityCycleListOldFormat(): base()
		{
		}
		#endregion
	}
	#endregion
}
