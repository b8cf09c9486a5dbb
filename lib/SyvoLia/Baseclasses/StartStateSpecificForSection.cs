using System;
using System.Runtime.Serialization;
using Framework.Serialization;
using System.Collections.Specialized;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Contains start state specific for a certain section. This class is put in the astar search manager of a section
    /// </summary>
    [Serializable]
    public class StartStateSpecificForSection : IOwnedDataSerializable, ISerializable
    {
        /// <summary>
        /// When the section in question was started. Set to -1 if it has not been started yet
        /// </summary>
        public double StartedTime = -1;
        /// <summary>
        /// Initialize the start state
        /// </summary>
        public StartStateSpecificForSection()
        {
        }

        /// <summary>
        /// Deserialize the class
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected StartStateSpecificForSection(SerializationInfo info, StreamingContext context)
        {
            int version = info.GetInt32("V");
            switch (version)
            {
                case 1:
                    byte[] DataStream = (byte[])info.GetValue("D", typeof(byte[]));
                    SerializationReader reader = new SerializationReader(DataStream);
                    Deserialize(reader, null);
                    reader.Close();
                    break;
                default:
                    throw new Exception("Not supported version for start state for section class!");
            }
        }
        /// <summary>
        /// Serialize the class
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("V", 1);
            SerializationWriter writer = new SerializationWriter();
            Serialize(writer, null);
            info.AddValue("D", writer.ToArray());
            writer.Close();
        }

        /// <summary>
        /// True if start state is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return StartedTime==-1;
            }
        }

        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        /// <summary>
        /// Deserialization
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="context"></param>
        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="writer"></param>
        private void Serialize(SerializationWriter writer, object context)
        {
            writer.WriteOptimized((short)1);
            BitVector32 bv = new BitVector32();
            bv[StartedTimeExist] = StartedTime!=-1;
            writer.WriteOptimized(bv);
            if(bv[StartedTimeExist])
                writer.Write(StartedTime);
        }

        /// <summary>
        /// Deserialization
        /// </summary>
        /// <param name="reader"></param>
        private void Deserialize(SerializationReader reader, object context)
        {
            short Version = reader.ReadOptimizedInt16();
            switch (Version)
            {
                case 1:
                    {
                        BitVector32 bv = reader.ReadOptimizedBitVector32();
                        if(bv[StartedTimeExist])
                            StartedTime = reader.ReadDouble();
                    }
                    break;

                default:
                    break;
            }
        }

        private static readonly int StartedTimeExist = BitVector32.CreateMask();
    }
}
