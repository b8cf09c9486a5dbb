/*
 * Stores the links from an object to the objects that depend on it, and reads and writes them in a
 * compact binary form. DependentObjectList writes a leading short and a count, then hands each
 * item to DependentObject, which writes its own version marker before its fields, so list and item
 * formats can change separately. DependentObject also implements ISerializable by wrapping that
 * same binary block in a byte array under a version key, while still reading an older
 * field-by-field layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Framework.Serialization;
using PelviNor;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class DependentObjectList : List<DependentObject>, IOwnedDataSerializableAndRecreatable
	{
		/// <summary>
		/// Returns the first item with a matching DependentID, or null when none matches.
		/// </summary>
		public DependentObject FindObject(Guid id)
		{
			for (int i=0; i < this.Count; i++)
				if (this[i].DependentID == id)
					return this[i];
			return null;
		}

		public bool ObjectIDExist(Guid id)
		{
			for (int i=0; i < this.Count; i++)
				if (this[i].DependentID == id)
					return true;
			return false;
		}

		/// <summary>
		/// Order does not matter: lists of equal length match when every item here finds some
		/// IsEqual item in list2. Matches are not paired off, so [A, A] equals [A, B], while [A, B]
		/// does not equal [A, A].
		/// </summary>
		public bool IsEqual(DependentObjectList list2)
		{
			if (this.Count == list2.Count)
			{
				for (int i=0; i < this.Count; i++)
				{
					int j=0;
					for ( ; j < list2.Count; j++)
					{
						if (this[i].IsEqual(list2[j]))
							break;
					}
					// j reaches list2.Count only when no break happened, meaning this[i] had no
					// match.
					if (j == list2.Count)
						return false;
				}
				return true;
			}
			return false;
		}

		#region Implementation of IOwnedDataSerializable

		public void SerializeOwnedData( SerializationWriter writer, object context )
		{
			Serialize( writer, context );
		}

		public void DeserializeOwnedData( SerializationReader reader, object context )
		{
			Deserialize( reader, context );
		}

		#endregion

		#region private methods
		/// <summary>
		/// Layout: a short marker, the item count, then each item's own versioned block.
		/// </summary>
		void Serialize( SerializationWriter writer, object context )
		{
			//Workaround what to write in the very first line!!!
			writer.WriteOptimized((short)1);
			writer.WriteOptimized( this.Count );
			for (int i=0; i < this.Count; i++)
				this[i].SerializeOwnedData(writer, context);
		}

		/// <summary>
		/// The leading short is read and ignored. Items are appended, so any entries already in the
		/// list stay ahead of the loaded ones.
		/// </summary>
		void Deserialize( SerializationReader reader, object context )
		{
			//This is an "inside" line that I believe matches a serialize written
			// outside of the scope of the class:
			short startValue = reader.ReadOptimizedInt16();
			int length = reader.ReadOptimizedInt32();
			DependentObject tmp=null;
			for (int i=0; i < length; i++)
			{
				tmp = new DependentObject();
				tmp.DeserializeOwnedData(reader, context);
				Add(tmp);
			}
		}

		#endregion
	}

	[Serializable]
	public class DependentObject : ISerializable, IOwnedDataSerializableAndRecreatable
	{
		/// <summary>
		/// Enum describing how the link is between the dependent objects.
		/// EndToStart - the end of one object is linked to the start of another object
		/// StartToStart - the start of one object is linked to the start of another object
		/// </summary>
		public enum LinkTypeEnum
		{
			EndToStart,
			StartToStart
		}

		public Guid DependentID = Guid.Empty;
		public TriggerTypeEnum DependentType = TriggerTypeEnum.EnableObject;
		public TriggerOnEnum TriggerOn;
		public int TimeFromEvent;
		public bool ObjectTypeIsSection = true;
		public LinkTypeEnum LinkType;
		public LinkActionTypeEnum LinkAction;


		public DependentObject()
		{
		}

		public DependentObject(Guid dependentID, bool typeIsSection, TriggerTypeEnum depType, LinkTypeEnum linkType, int timeFromEvent)
		{
			DependentID = dependentID;
			DependentType = depType;
			LinkType = linkType;
			TimeFromEvent = timeFromEvent;
			ObjectTypeIsSection = typeIsSection;
		}


		#region SERIALIZATION
		/// <summary>
		/// A missing doVer makes GetInt32 throw, and the empty catch turns that into version 0: the
		/// older layout with an int ID and an optional TON entry. Version 1 is the byte array
		/// written by GetObjectData.
		/// </summary>
		protected DependentObject(SerializationInfo info, StreamingContext context)
		{
			int doVer = 0;
			try {
				doVer = info.GetInt32("doVer");
			} catch {}
			switch (doVer)
			{
			case 0:
				DependentID = Helper.CreateGuidFromID(info.GetInt32("DependentID"));
				DependentType = (TriggerTypeEnum) info.GetValue("DependentType", typeof(TriggerTypeEnum));
				try
				{
					TriggerOn = (TriggerOnEnum) info.GetValue("TON", typeof(TriggerOnEnum));
				}
				catch{}
				break;
			case 1:
				byte[] dobjdata = (byte[]) info.GetValue("dobjdata", typeof(byte[]));
				SerializationReader reader = new SerializationReader(dobjdata);
				Deserialize(reader, null);
				reader.Close();
				break;
			default:
				throw new Exception("Not supported version for dependent object class!");
			}
		}

		/// <summary>
		/// Always writes version 1, wrapping the binary block from Serialize so both serialization
		/// paths share one field layout.
		/// </summary>
		public void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			info.AddValue("doVer", 1);
			SerializationWriter writer = new SerializationWriter();
			Serialize(writer, null);
			info.AddValue("dobjdata", writer.ToArray());
			writer.Close();
		}
		#endregion

		/// <summary>
		/// Objects that differ only in ObjectTypeIsSection or LinkAction count as equal.
		/// </summary>
		public bool IsEqual(DependentObject obj2)
		{
			if (this.DependentID == obj2.DependentID &&
				this.DependentType == obj2.DependentType &&
				this.TriggerOn == obj2.TriggerOn &&
				this.TimeFromEvent == obj2.TimeFromEvent &&
				this.LinkType == obj2.LinkType)
				return true;
			return false;
		}

		#region IOwnedDataSerializable implementation

		public void SerializeOwnedData( SerializationWriter writer, object context )
		{
			Serialize( writer, context );
		}

		public void DeserializeOwnedData( SerializationReader reader, object context )
		{
			Deserialize( reader, context );
		}

		#endregion

		#region private methods

		/// <summary>
		/// Writes block version 3; adding a field needs a new marker and a matching case in
		/// Deserialize.
		/// </summary>
		void Serialize( SerializationWriter writer, object context )
		{
			//This is an "outside" line used to categorize a version of data which follows:
			writer.WriteOptimized((short)3);
			writer.Write( DependentID );
			writer.WriteOptimized((int)DependentType);
			writer.WriteOptimized((int)TriggerOn);
			writer.WriteOptimized((int)LinkType);
			writer.WriteOptimized( TimeFromEvent );
			((BinaryWriter)writer).Write(ObjectTypeIsSection);
			writer.WriteOptimized((int)LinkAction);
		}

		/// <summary>
		/// Version 1 has an int ID and no section flag, 2 adds the flag, and 3 stores a Guid and
		/// adds LinkAction. An unknown marker reads nothing more and leaves every field as it was.
		/// </summary>
		void Deserialize( SerializationReader reader, object context )
		{
			//This is the "inside" read of the version of the class:
			short startValue = reader.ReadOptimizedInt16();
			switch(startValue)
			{
			case 1:
				DependentID = Helper.CreateGuidFromID(reader.ReadInt32());
				DependentType = (TriggerTypeEnum) reader.ReadOptimizedInt32();
				TriggerOn = (TriggerOnEnum) reader.ReadOptimizedInt32();
				LinkType = (LinkTypeEnum) reader.ReadOptimizedInt32();
				TimeFromEvent = reader.ReadOptimizedInt32();
				break;
			case 2:
			case 3:
				// Version 3 holds a Guid ID and the link action.
				DependentID = startValue == 2 ? Helper.CreateGuidFromID(reader.ReadInt32()) : reader.ReadGuid();
				DependentType = (TriggerTypeEnum) reader.ReadOptimizedInt32();
				TriggerOn = (TriggerOnEnum) reader.ReadOptimizedInt32();
				LinkType = (LinkTypeEnum) reader.ReadOptimizedInt32();
				TimeFromEvent = reader.ReadOptimizedInt32();
				ObjectTypeIsSection = reader.ReadBoolean();
				if (startValue == 3)
					LinkAction = (LinkActionTypeEnum) reader.ReadOptimizedInt32();
				break;
			}
		}
		#endregion
	}
}
