using System;
using System.Collections.Generic;
using Framework.Serialization;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Contains the start state for a model that can be resumed. This is used when running several runs,
    /// and can be sent between machines to do parallel runs
    /// </summary>
    [Serializable]
    public class StartState : IOwnedDataSerializable, ISerializable
    {
        private short currentPhase = 1;
        private bool continueWithActivityInProgress = true;
        private static readonly int TimeLeftExist = BitVector32.CreateMask();
        private static readonly int RockAtLocExist = BitVector32.CreateMask(TimeLeftExist);
        private static readonly int ActivityStatusExist = BitVector32.CreateMask(RockAtLocExist);

        /// <summary>
        /// Initialize the start state
        /// </summary>
        public StartState()
        {
        }

        /// <summary>
        /// Deserialize the class
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected StartState(SerializationInfo info, StreamingContext context)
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
                    throw new Exception("Not supported version for start state class!");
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
        /// Current activity cycle index
        /// </summary>
        public int ActivityCycleIndex
        {
            get
            {
                return activityCycleIndex;
            }
            set
            {
                if (value != activityCycleIndex)
                {
                    activityCycleIndex = value;
                    ContinueWithActivityInProgress = true;
                }
            }
        }
        private int activityCycleIndex = 0;

        /// <summary>
        /// Current round in the activity cycle
        /// </summary>
        public int Round
        {
            get
            {
                return round;
            }
            set
            {
                if (value != round)
                {
                    round = value;
                    ContinueWithActivityInProgress = true;
                }
            }
        }
        private int round = 0;

        /// <summary>
        /// Current activity index
        /// </summary>
        public int ActivityIndex
        {
            get
            {
                return activityIndex;
            }
            set
            {
                if (value != activityIndex)
                {
                    activityIndex = value;
                    ContinueWithActivityInProgress = true;
                }
            }
        }
        private int activityIndex = 0;

        /// <summary>
        /// Current activity progress
        /// </summary>
        public short ActivityProgress
        {
            get
            {
                return activityProgress;
            }
            set
            {
                if (value != activityProgress)
                {
                    activityProgress = value;
                    ContinueWithActivityInProgress = true;
                }
            }
        }
        private short activityProgress = 0;

        /// <summary>
        /// The time length drilled in the last activity cycle
        /// </summary>
        public double LastDrilledLength = 0;

        /// <summary>
        /// Time left for the activity in progress, -1 if not set
        /// </summary>
        public int TimeLeftForActivity = -1;

        /// <summary>
        /// Current phase
        /// </summary>
        public short CurrentPhase
        {
            get
            {
                return currentPhase;
            }
            set
            {
                if (value != currentPhase)
                {
                    currentPhase = value;
                    ContinueWithActivityInProgress = true;
                }
            }
        }

        /// <summary>
        /// Indicates if the activity that is in progress should be resumed or restarted. The purpose
        /// is that the GUI can set the starting state when it is stopped, just like the start state from
        /// an executing run should and the GUI therefore doesn't know about internal states
        /// of a running run
        /// </summary>
        public bool ContinueWithActivityInProgress
        {
            get { return continueWithActivityInProgress; }
            set { continueWithActivityInProgress = value; }
        }

        /// <summary>
        /// The rocks the blasting activity is currently at
        /// </summary>
        public List<RockInfo> RockAtStart;

        /// <summary>
        /// Info about the activity cycle
        /// </summary>
        public byte[] ActivityStatusData;

        /// <summary>
        /// True if start state is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (ActivityCycleIndex == 0 && Round == 0 && ActivityIndex == 0 && ActivityProgress == 0 &&
                    LastDrilledLength == 0 && TimeLeftForActivity == -1 && RockAtStart == null);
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
            writer.WriteOptimized((short)3);
            BitVector32 bv = new BitVector32();
            bv[TimeLeftExist] = TimeLeftForActivity != -1;
            bv[RockAtLocExist] = RockAtStart != null;
            bv[ActivityStatusExist] = ActivityStatusData != null;
            writer.WriteOptimized(bv);
            writer.WriteOptimized(activityCycleIndex);
            writer.WriteOptimized(round);
            writer.WriteOptimized(activityIndex);
            writer.WriteOptimized(activityProgress);
            writer.Write(LastDrilledLength);
            writer.WriteOptimized(currentPhase);
            writer.Write(continueWithActivityInProgress);
            if (bv[TimeLeftExist])
            {
                writer.WriteOptimized(TimeLeftForActivity);
            }
            if (bv[RockAtLocExist])
            {
                writer.WriteOptimized(RockAtStart.Count);
                for (int i = 0; i < RockAtStart.Count; i++)
                {
                    RockAtStart[i].SerializeOwnedData(writer, context);
                }
            }
            if (bv[ActivityStatusExist])
            {
                writer.WriteOptimized(ActivityStatusData.Length);
                writer.Write(ActivityStatusData);
            }
        }

        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="reader"></param>
        private void Deserialize(SerializationReader reader, object context)
        {
            short Version = reader.ReadOptimizedInt16();
            int i;
            RockInfo rock;
            switch (Version)
            {
                case 1:
                    activityCycleIndex = reader.ReadOptimizedInt32();
                    round = reader.ReadOptimizedInt32();
                    activityIndex = reader.ReadOptimizedInt32();
                    activityProgress = reader.ReadOptimizedInt16();
                    LastDrilledLength = reader.ReadDouble();
                    break;
                case 2:
                    activityCycleIndex = reader.ReadOptimizedInt32();
                    round = reader.ReadOptimizedInt32();
                    activityIndex = reader.ReadOptimizedInt32();
                    activityProgress = reader.ReadOptimizedInt16();
                    LastDrilledLength = reader.ReadDouble();
                    currentPhase = reader.ReadOptimizedInt16();
                    if (reader.BytesRemaining > 0)
                    {
                        continueWithActivityInProgress = reader.ReadBoolean();
                    }
                    break;

                case 3:
                    BitVector32 bv = reader.ReadOptimizedBitVector32();
                    activityCycleIndex = reader.ReadOptimizedInt32();
                    round = reader.ReadOptimizedInt32();
                    activityIndex = reader.ReadOptimizedInt32();
                    activityProgress = reader.ReadOptimizedInt16();
                    LastDrilledLength = reader.ReadDouble();
                    currentPhase = reader.ReadOptimizedInt16();
                    if (reader.BytesRemaining > 0)
                    {
                        continueWithActivityInProgress = reader.ReadBoolean();
                    }
                    if (bv[TimeLeftExist])
                    {
                        TimeLeftForActivity = reader.ReadOptimizedInt32();
                    }
                    if (bv[RockAtLocExist])
                    {
                        int count = reader.ReadOptimizedInt32();
                        RockAtStart = new List<RockInfo>();
                        rock = null;
                        for (i = 0; i < count; i++ )
                        {
                            rock = new RockInfo(RockTypeEnum.None, 100);
                            rock.DeserializeOwnedData(reader, context);
                            RockAtStart.Add(rock);
                        }
                    }
                    if (bv[ActivityStatusExist])
                    {
                        ActivityStatusData = reader.ReadBytes(reader.ReadOptimizedInt32());
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
