/*
 * SequenceObject records one performed activity span: start and end times, activity type, the type
 * ID and name for User activities, the IDs that performed it, optional metadata, a completion flag
 * and its position indexes. It is stored through the Framework SerializationWriter and
 * SerializationReader. Serialize always writes layout version 6, while Deserialize can still read
 * versions 1 through 6. From version 3 on, a BitVector32 header says which optional parts follow,
 * so the reader knows whether to expect metadata and, in version 6, a performer list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class SequenceObject : IOwnedDataSerializableAndRecreatable
    {
        #region Members

        public double StartTime;
        public double EndTime;
        public int TypeID;
        public string ActivityName;
        public string MetaData;
        public sbyte ActivityCompleted;
        public short ActivityIndex;
        public short ActivityListIndex;
        ActivityTypeEnum m_Type;
        public List<int> performedBy;
        /// <summary>
        /// CreateMask() yields the first bit (1) and CreateMask(IsMetaData) the next one (2), so
        /// the two flags occupy separate bits of the header.
        /// </summary>
        static readonly int IsMetaData = BitVector32.CreateMask();
        static readonly int HasPerformersFlag = BitVector32.CreateMask(IsMetaData);

        #endregion

        #region Constructor

        public SequenceObject()
        {
        }

        /// <summary>
        /// The list is stored as given, not copied. The two indexes are cast to short, which wraps
        /// values outside -32768 to 32767.
        /// </summary>
        public SequenceObject(double start, double end, int activityListIndex, int activityIndex, ActivityTypeEnum type,
            int typeID, List<int> performedByID)
        {
            StartTime = start;
            EndTime = end;
            m_Type = type;
            TypeID = typeID;
            performedBy = performedByID;
            ActivityIndex = (short)activityIndex;
            ActivityListIndex = (short)activityListIndex;
        }

        #endregion

        #region Methods

        #region Public
        
        public ActivityTypeEnum Type
        {
            get
            {
                return m_Type;
            }
        }

        public List<int> PerformedBy
        {
            get
            {
                return performedBy;
            }
        }

        /// <summary>
        /// Duration of the activity
        /// </summary>
        public double Duration
        {
            // Negative when EndTime is earlier than StartTime; for example, start 10 and end 25
            // give 15.
            get { return EndTime - StartTime; }
        }

        /// <summary>
        /// return true if the performerID is in the list of Person objects
        /// </summary>
        /// <param name="performerID"></param>
        /// <returns></returns>
        public bool DoesPerformerIDExist(int performerID)
        {
            if (PerformedBy != null)
            {
                int i = 0;
                for (; i < PerformedBy.Count && PerformedBy[i] != performerID; i++) ;
                if (i < PerformedBy.Count)
                    return true;
            }
            return false;
        }

        
        #endregion

        #region ISerializable Members

        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        /// <summary>
        /// The order of writes here must match case 6 of Deserialize exactly, since the reader
        /// relies on position alone.
        /// </summary>
        void Serialize(SerializationWriter writer, object context)
        {
            const short version = 6;

            writer.WriteOptimized(version);

            BitVector32 mainBits = new BitVector32();

            // These two bits tell the reader whether the metadata string and the performer list
            // are present.
            mainBits[IsMetaData] = MetaData != null;
            mainBits[HasPerformersFlag] = performedBy != null;

            writer.Write(mainBits);
            writer.Write(StartTime);
            writer.Write(EndTime);
            // Written as a fixed-width int, which is why case 6 reads it with ReadInt32 rather
            // than the optimized read used by older versions.
            writer.Write((int)m_Type);

            //we store extra if it is user
            if (m_Type == ActivityTypeEnum.User)
            {
                // Only User activities write an ID and name, so other types read back TypeID 0 and
                // a null ActivityName.
                writer.Write(TypeID);
                writer.Write(ActivityName);
            }

            if (performedBy != null)
                writer.Write(performedBy);

            if (mainBits[IsMetaData])
                writer.Write(MetaData);

            // These three fields are always written, whatever flags are set.
            writer.Write(ActivityCompleted);
            writer.WriteOptimized(ActivityIndex);
            writer.WriteOptimized(ActivityListIndex);
        }

        void Deserialize(SerializationReader reader, object context)
        {
            // Each case reads the layout of its version. Versions 1 and 2 have no flag header and
            // version 1 has no TypeID. Version 3 adds metadata, 4 adds ActivityName, and 5 adds
            // the completion flag and indexes. Version 6 switches type and ID to fixed-width ints
            // and reads performers only when the flag says so. An unknown version leaves every
            // field unchanged.
            short version = reader.ReadOptimizedInt16();
            switch (version)
            {
                case 1:
                    StartTime = reader.ReadDouble();
                    EndTime = reader.ReadDouble();
                    m_Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                    // Versions 1 to 5 store performers as an int array; a null array leaves
                    // performedBy null.
                    int[] intArray = reader.ReadInt32Array();
                    if (intArray != null)
                        performedBy = new List<int>(intArray);
                    break;
                case 2:
                    StartTime = reader.ReadDouble();
                    EndTime = reader.ReadDouble();
                    m_Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                    if (m_Type == ActivityTypeEnum.User)
                    {
                        TypeID = reader.ReadOptimizedInt32();
                    }
                    intArray = reader.ReadInt32Array();
                    if (intArray != null)
                        performedBy = new List<int>(intArray);

                    break;
                case 3:
                    try
                    {
                        BitVector32 mainBits = reader.ReadBitVector32();

                        StartTime = reader.ReadDouble();
                        EndTime = reader.ReadDouble();

                        m_Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                        if (m_Type == ActivityTypeEnum.User)
                        {
                            TypeID = reader.ReadOptimizedInt32();
                        }
                        intArray = reader.ReadInt32Array();
                        if (intArray != null)
                            performedBy = new List<int>(intArray);

                        if (mainBits[IsMetaData])
                            MetaData = reader.ReadString();
                        break;
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                    break;
                case 4:
                    try
                    {
                        BitVector32 mainBits = reader.ReadBitVector32();

                        StartTime = reader.ReadDouble();
                        EndTime = reader.ReadDouble();

                        m_Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                        if (m_Type == ActivityTypeEnum.User)
                        {
                            TypeID = reader.ReadOptimizedInt32();
                            ActivityName = reader.ReadString();
                        }
                        intArray = reader.ReadInt32Array();
                        if (intArray != null)
                            performedBy = new List<int>(intArray);

                        if (mainBits[IsMetaData])
                            MetaData = reader.ReadString();
                        break;
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                    break;
                case 5:
                    try
                    {
                        BitVector32 mainBits = reader.ReadBitVector32();

                        StartTime = reader.ReadDouble();
                        EndTime = reader.ReadDouble();

                        m_Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();

                        if (m_Type == ActivityTypeEnum.User)
                        {
                            TypeID = reader.ReadOptimizedInt32();
                            ActivityName = reader.ReadString();
                        }
                        intArray = reader.ReadInt32Array();
                        if (intArray != null)
                            performedBy = new List<int>(intArray);

                        if (mainBits[IsMetaData])
                            MetaData = reader.ReadString();

                        ActivityCompleted = reader.ReadSByte();
                        ActivityIndex = reader.ReadOptimizedInt16();
                        ActivityListIndex = reader.ReadOptimizedInt16();
                        break;
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                    break;
                case 6:
                    try
                    {
                        BitVector32 mainBits = reader.ReadBitVector32();

                        StartTime = reader.ReadDouble();
                        EndTime = reader.ReadDouble();

                        m_Type = (ActivityTypeEnum)reader.ReadInt32();

                        if (m_Type == ActivityTypeEnum.User)
                        {
                            TypeID = reader.ReadInt32();
                            ActivityName = reader.ReadString();
                        }
                        // With the flag clear, performedBy stays null, matching a null list at
                        // write time.
                        if (mainBits[HasPerformersFlag])
                            performedBy = reader.ReadList<int>();

                        if (mainBits[IsMetaData])
                            MetaData = reader.ReadString();

                        ActivityCompleted = reader.ReadSByte();
                        ActivityIndex = reader.ReadOptimizedInt16();
                        ActivityListIndex = reader.ReadOptimizedInt16();
                        break;
                    }
                    catch (Exception){ throw; }

                    break;
            }            
        }



        #endregion
        #endregion
    }
}
