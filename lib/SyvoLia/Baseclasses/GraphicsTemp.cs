/*
 * An abstract base whose data is saved both by .NET ISerializable and by owned-data serialization,
 * with both paths going through the same private Serialize/Deserialize pair, which write and read
 * a single optimized short. GetObjectData stores version 2 and the writer's bytes. The
 * deserialization constructor reads the version: for 2 it replays those bytes through a
 * SerializationReader, for 1 it loads nothing, and for any other value it throws.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The base class for holding temporary graphics information. When the user
    /// selects another schedule or another period of the analyszed schedule
    /// a new view object will be sent to the core and this data will be deleted.
    /// </summary>
    [Serializable]
    public abstract class GraphicsTemp : ISerializable, IOwnedDataSerializableAndRecreatable
    {
        /// <summary>
        /// Serialize does not write this field, so it is null after deserialization.
        /// </summary>
        protected ArrayList drawing_cache;
        protected GraphicsTemp()
        {
        }
        protected GraphicsTemp(SerializationInfo info, StreamingContext context)
        {
            int v = info.GetInt32("grVersion");
            switch (v)
            {
                case 2:
                    {
                        // These bytes are the "gdata" array that GetObjectData stored, and they
                        // are read back with a null context.
                        byte[] data = (byte[])info.GetValue("gdata", typeof(byte[]));
                        SerializationReader reader = new SerializationReader(data);
                        Deserialize(reader, null);
                        reader.Close();
                    }
                    break;
                case 1:
                    // no data to load
                    break;
                default:
                    throw new Exception("Not supported version for Graphics class!");
            }
        }
        #region ISerializable Members

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This number must match case 2 in the deserialization constructor, or loading throws.
            info.AddValue("grVersion", 2);

            SerializationWriter writer = new SerializationWriter();
            Serialize(writer, null);

            // The array is taken before the writer is closed.
            info.AddValue("gdata", writer.ToArray());
            writer.Close();
        }

        #endregion
        #region IOwnedDataSerializable Members
        public virtual void SerializeOwnedData(SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }
        public virtual void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        #endregion

        private void Serialize(SerializationWriter writer, object context)
        {
            // This short is the inner format marker. Deserialize reads it back and discards it, so
            // the two methods must change together.
            writer.WriteOptimized((short)1);
        }
        private void Deserialize(SerializationReader reader, object context)
        {
            reader.ReadOptimizedInt16();
        }
    }
}
