/*
 * Pairs a period with a value and serializes itself through the Framework.Serialization writer and
 * reader, writing a version number before the fields.
 */
using System;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable()]
	public class ValueInfo : IOwnedDataSerializable
	{
        public int Period = 0;
        public double Value = 0.0;

		public ValueInfo()
		{

		}

		public ValueInfo(int period, double val)
		{
			Period = period;
			Value = val;
		}

		#region IOwnedDataSerializable Members

		public void SerializeOwnedData(Framework.Serialization.SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}

		public void DeserializeOwnedData(Framework.Serialization.SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}

		#endregion

		private void Serialize(Framework.Serialization.SerializationWriter writer, object context)
		{
			// The reader expects the same order: an optimized Int16 version, then Period, then
			// Value.
			writer.WriteOptimized((short)1); //Version
			writer.Write(Period);
			writer.Write(Value);
		}

		private void Deserialize(Framework.Serialization.SerializationReader reader, object context)
		{
			short ver = reader.ReadOptimizedInt16();
			// Only version 1 is read. Any other version reads no fields and leaves both fields as
			// they were, without raising an error.
			switch (ver)
			{
				case 1:
					Period = reader.ReadInt32();
					Value = reader.ReadDouble();
					break;
			}
		}
	}
}
