/*
 * Records which activity was scheduled and when. For loading-transport activities it also keeps
 * the last destination status and the rock at the source. These fields are written and read in a
 * versioned binary layout through the owned-data serialization interface. SerializeOwnedData and
 * DeserializeOwnedData only forward to the private Serialize and Deserialize, which must keep the
 * same field order. Both catch any exception and print its message, so a failed read can leave the
 * instance partly filled instead of throwing.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ActivityStatusInfo : IOwnedDataSerializable
    {
        #region private flags
        /// <summary>
        /// This is the first mask created, so it selects the lowest bit. It is set only for
        /// loading-transport records, which carry two extra fields.
        /// </summary>
        private static readonly int ActivityTypeIsLTFlag = BitVector32.CreateMask();
        #endregion
        #region variables
        // Time stamp of activity
        public double ActivatedTime = 0;        // Used to produce some statistics on durations.
        // Activity that has been scheduled
        public int ActivityIndex = -1;          // Index in the function list to the selected activity.
        public ActivityTypeEnum ActivityType = ActivityTypeEnum.Any;
        public RockTypeEnum RockAtSourceLocation = RockTypeEnum.None;
        /// <summary>
        /// This is written and read only when the flag bit is set. Otherwise it keeps whatever
        /// value it had before deserialization.
        /// </summary>
        public TransportDestinationFoundStatusEnum LastDestinationStatus;
        #endregion
        #region construction and destruction
        public ActivityStatusInfo(double time, int activityIndex, ActivityTypeEnum actType)
        {
            this.ActivityIndex = activityIndex;
            ActivatedTime = time;
            ActivityType = actType;
        }
        #endregion
        #region IOwnedSerializable Members
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            this.Serialize(writer, context);
        }

        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            this.Deserialize(reader, context);
        }
        #region serializing
        private void Serialize(SerializationWriter writer, object context)
        {
            try
            {
                // Version 1 layout in order: the version, the flag bits, the time, the index and
                // the type. The optional loading-transport fields follow.
                writer.WriteOptimized((short)1); // version
                BitVector32 bits = new BitVector32();
                bits[ActivityTypeIsLTFlag] = (ActivityType == ActivityTypeEnum.LoadingTransport);
                writer.Write(bits);

                // Info about activity:
                ((BinaryWriter)writer).Write(ActivatedTime);    // Time stamp of activity
                // The cast on the line above picks the plain eight-byte double write, which
                // ReadDouble in Deserialize reads back.
                writer.WriteOptimized(ActivityIndex);       // Index in the function list to the selected activity
                writer.WriteOptimized((int)ActivityType);   // Store the type of activity

                // Extra info for load transport activities:
                if (bits[ActivityTypeIsLTFlag])
                {
                    ((BinaryWriter)writer).Write((byte)LastDestinationStatus);
                    writer.WriteOptimized((int)RockAtSourceLocation);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        #endregion
        #region deserializing
        private void Deserialize(SerializationReader reader, object context)
        {
            try
            {
                short ver = reader.ReadOptimizedInt16();
                // An unknown version matches no case, so nothing more is read. Every field keeps
                // the value it had before the call.
                switch (ver)
                {
                    case 1:
                        BitVector32 bits = reader.ReadBitVector32();

                        ActivatedTime = reader.ReadDouble();
                        ActivityIndex = reader.ReadOptimizedInt32();
                        ActivityType = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                        // Extra info for load transport activities:
                        if (bits[ActivityTypeIsLTFlag])
                        {
                            this.LastDestinationStatus = (TransportDestinationFoundStatusEnum)reader.ReadByte();
                            this.RockAtSourceLocation = (RockTypeEnum)reader.ReadOptimizedInt32();
                        }

                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        #endregion
        #endregion
    }
}
