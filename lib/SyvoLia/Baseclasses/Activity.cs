using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// One activity of an activity cycle (drilling, bolting, loading and transport, ...), with its interval,
    /// its activity times and, for loading and transport, its transport destinations.
    /// </summary>
    [Serializable]
    public class Activity : ISerializable, IOwnedDataSerializableAndRecreatable
    {
        /// <summary>
        /// The number of transport alternatives of a loading and transport activity
        /// </summary>
        public static int Alternatives = 2;

        private static readonly int VehicleNeededFlag = BitVector32.CreateMask();
        private static readonly int AlwaysDoUndoneLengthFlag = BitVector32.CreateMask(VehicleNeededFlag);
        private static readonly int OnlyByOtherObjectsFlag = BitVector32.CreateMask(AlwaysDoUndoneLengthFlag);
        private static readonly int PerformAtMasterFlag = BitVector32.CreateMask(OnlyByOtherObjectsFlag);
        private static readonly int CanRunInParallelFlag = BitVector32.CreateMask(PerformAtMasterFlag);
        private static readonly int SeveralMastersFlag = BitVector32.CreateMask(CanRunInParallelFlag);
        private static readonly int ActivityTimesExistFlag = BitVector32.CreateMask(SeveralMastersFlag);
        private static readonly int LTInfoExistFlag = BitVector32.CreateMask(ActivityTimesExistFlag);

        #region public fields
        /// <summary>
        /// The type of the activity
        /// </summary>
        public ActivityTypeEnum Type;

        /// <summary>
        /// The name of the activity
        /// </summary>
        public string ActivityName;

        /// <summary>
        /// How the activity times are applied
        /// </summary>
        public ActivityTimeTypeEnum ActivityTimeBasis = ActivityTimeTypeEnum.AsSet;

        /// <summary>
        /// The activity times
        /// </summary>
        public DistributionInfoList ActivityTimes;

        /// <summary>
        /// Flag to indicate if only other vehicles may perform the activity
        /// </summary>
        public bool AllowOnlyOtherVehicles = true;

        /// <summary>
        /// Flag to indicate if the activity always is performed, even for an undone length (i.e. not a full round)
        /// </summary>
        public bool AlwaysDoUndoneLength;

        /// <summary>
        /// Chance to perform the activity per turn, in percent
        /// </summary>
        public int[] AmountPerTurnInPercent;

        /// <summary>
        /// Flag to indicate if the activity needs a vehicle
        /// </summary>
        public bool AreVehiclesNeeded = true;

        /// <summary>
        /// Flag to describe if the activity can be run in several parallels
        /// </summary>
        public bool CanRunInParallel;

        /// <summary>
        /// Flag to indicate if several masters may work with the activity at the same location
        /// </summary>
        public bool CanSeveralMastersWorkWithActivity;

        /// <summary>
        /// Chance to perform the activity, in percent
        /// </summary>
        public int Chans2PerformActivity = 100;

        /// <summary>
        /// The database id of the activity
        /// </summary>
        public int DBID;

        /// <summary>
        /// The length the activity works at when no vehicle is used (e.g. the face drill length)
        /// </summary>
        public double DrillLengthWithoutVehicle;

        /// <summary>
        /// Extra activity time
        /// </summary>
        public double ExtraTime;

        /// <summary>
        /// The interval of the activity
        /// </summary>
        public int Interval = 1;

        /// <summary>
        /// The type of the interval
        /// </summary>
        public IntervalTypeEnum IntervalType;

        /// <summary>
        /// The transport destinations and methods of a loading and transport activity
        /// </summary>
        public LoadingTransportInfoList LTInfo;

        /// <summary>
        /// The minimum meters from the face for this activity
        /// </summary>
        public int MinMetersFromFace;

        /// <summary>
        /// Settings about run type
        /// </summary>
        public RunTypeEnum RunType;

        /// <summary>
        /// Flag to indicate if the activity shall be performed at the primary location
        /// </summary>
        public bool ShallBePerformedAtPrimaryLocation = true;

        /// <summary>
        /// A simple value of the activity
        /// </summary>
        public int Value;

        /// <summary>
        /// The level of the activity within its cycle
        /// </summary>
        public int ActivityLevel;
        #endregion

        private int activityTypeID = -1;
        private Guid id;

        #region constructors
        /// <summary>
        /// Constructor for the reader (IOwnedDataSerializableAndRecreatable)
        /// </summary>
        private Activity()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">The type of the activity</param>
        public Activity(ActivityTypeEnum type)
            : this(type, Guid.Empty)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">The type of the activity</param>
        /// <param name="id">The id of the activity</param>
        public Activity(ActivityTypeEnum type, Guid id)
            : this(type, true, id)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">The type of the activity</param>
        /// <param name="useFaceProfiles">Tells if the activity times are given per face profile</param>
        /// <param name="id">The id of the activity</param>
        public Activity(ActivityTypeEnum type, bool useFaceProfiles, Guid id)
        {
            Type = type;
            this.id = id;
            ActivityName = type.ToString();
            ActivityTimeBasis = (ActivityTimeTypeEnum)GetDefaultValueBasis(ActivityCategoryEnum.Development, type);
            ActivityTimes = new DistributionInfoList((ValueBasisEnum)ActivityTimeBasis, useFaceProfiles);
            if (type == ActivityTypeEnum.LoadingTransport)
            {
                LTInfo = new LoadingTransportInfoList();
            }
        }

        /// <summary>
        /// Constructor for a user defined activity
        /// </summary>
        /// <param name="type">The type of the activity</param>
        /// <param name="activityTypeID">The id of the user defined activity type</param>
        /// <param name="name">The name of the activity</param>
        /// <param name="id">The id of the activity</param>
        public Activity(ActivityTypeEnum type, int activityTypeID, string name, Guid id)
            : this(type, id)
        {
            this.activityTypeID = activityTypeID;
            ActivityName = name;
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the id of the user defined activity type
        /// </summary>
        public int ActivityTypeID
        {
            get { return activityTypeID; }
        }

        /// <summary>
        /// Gets the id of the activity
        /// </summary>
        public Guid ID
        {
            get { return id; }
        }

        /// <summary>
        /// Gets/sets the distribution type of the activity times
        /// </summary>
        public DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                if (ActivityTimes == null)
                    return DistributionInfo.DistributionEnum.Triangular;
                return ActivityTimes.DistributionType;
            }
            set
            {
                if (ActivityTimes == null)
                {
                    bool isSingleFace;
                    bool hasSubFunctions;
                    GetSubFunctionInfo(Type, out hasSubFunctions, out isSingleFace);
                    ActivityTimes = new DistributionInfoList((ValueBasisEnum)ActivityTimeBasis, isSingleFace);
                }
                ActivityTimes.DistributionType = value;
            }
        }

        /// <summary>
        /// Gets the number of phases of the activity
        /// </summary>
        public int Phases
        {
            get
            {
                bool hasSubFunctions;
                bool isSingleFace;
                return GetSubFunctionInfo(Type, out hasSubFunctions, out isSingleFace);
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Assigns a new id to the activity
        /// </summary>
        /// <param name="newID">The new id</param>
        public void AssignID(Guid newID)
        {
            id = newID;
        }

        /// <summary>
        /// Makes the activity also transport backfill (a third rock type column in the transport info)
        /// </summary>
        public void SetBackfill()
        {
            if (LTInfo == null)
                LTInfo = new LoadingTransportInfoList();
            for (int i = 0; i < Alternatives; i++)
            {
                if (LTInfo[i, (int)RockTypeEnum.BackFill] == null)
                    throw new Exception("Backfill could not be set for the activity!");
            }
        }

        /// <summary>
        /// A location is removed: transport destinations pointing to it are reset to the nearest destination
        /// </summary>
        /// <param name="loc2Remove">The location that is removed</param>
        public void ObjectRemoved(LocationData loc2Remove)
        {
            if (LTInfo == null || loc2Remove == null)
                return;
            for (int i = 0; i < LTInfo.GetLength(0); i++)
            {
                for (int j = 0; j < LTInfo.GetLength(1); j++)
                {
                    if (LTInfo[i, j].TransportDestinationID == loc2Remove.ID)
                        LTInfo[i, j].TransportDestinationID = (int)DestinationEnum.NearestDestination;
                }
            }
        }

        /// <summary>
        /// The face profile list has changed: activity times of removed profiles are removed
        /// </summary>
        /// <param name="list">The new face profile list</param>
        public void FaceProfileListChanged(FaceProfileList list)
        {
            if (ActivityTimes == null || list == null)
                return;
            List<Guid> profileList = ActivityTimes.GetFaceProfileIDs();
            if (profileList == null)
                return;
            for (int i = 0; i < profileList.Count; i++)
            {
                if (list.FindProfile(profileList[i]) == null)
                    ActivityTimes.Remove4Face(profileList[i]);
            }
        }

        /// <summary>
        /// Verifies the activity
        /// </summary>
        /// <param name="ltMode">Which transport destinations must be set</param>
        /// <param name="error">The errors found</param>
        /// <returns>True if no error is found</returns>
        public bool Verify(LoadingTransportModeEnum ltMode, out string error)
        {
            error = "";
            if (Interval < 1)
                error += string.Format("The interval of activity {0} must be 1 or above!\n", ActivityName);
            if (Chans2PerformActivity < 0 || Chans2PerformActivity > 100)
                error += string.Format("The chance to perform activity {0} must be between 0 and 100%!\n", ActivityName);
            if (Type == ActivityTypeEnum.LoadingTransport)
            {
                string ltError;
                if (LTInfo == null)
                    error += string.Format("Activity {0} has no transport destinations!\n", ActivityName);
                else if (!LTInfo.Verify(ltMode, out ltError))
                    error += ltError;
            }
            return error == "";
        }

        /// <summary>
        /// Tells if master vehicles are needed for a phase of the activity
        /// </summary>
        /// <param name="phase">The phase</param>
        /// <param name="rockType">The rock type</param>
        /// <returns>True if master vehicles are needed</returns>
        public bool GetIfMasterVehiclesAreNeeded(int phase, RockTypeEnum rockType)
        {
            return AreVehiclesNeeded;
        }

        /// <summary>
        /// Tells if slave vehicles (trucks fed by a loader) are needed for a phase of the activity
        /// </summary>
        /// <param name="phase">The phase</param>
        /// <param name="rockType">The rock type</param>
        /// <returns>True if slave vehicles are needed</returns>
        public bool GetIfSlaveVehiclesAreNeeded(int phase, RockTypeEnum rockType)
        {
            if (!AreVehiclesNeeded || Type != ActivityTypeEnum.LoadingTransport || LTInfo == null || rockType == RockTypeEnum.None)
                return false;
            return LTInfo[0, (int)rockType].TransportMethod == TransportMethodEnum.Loader2Truck;
        }

        /// <summary>
        /// Gets the names of the phases of the activity: for each phase its key and its display name
        /// </summary>
        /// <returns>The names of the phases</returns>
        public List<string[]> GetPhaseNames()
        {
            List<string[]> names = new List<string[]>();
            switch (Type)
            {
                case ActivityTypeEnum.Bolting:
                case ActivityTypeEnum.FaceBolting:
                    names.Add(new string[] { "BoltDrilling", PropertyNames.Activity_BoltDrilling_Name ?? "Bolt drilling" });
                    names.Add(new string[] { "Bolting", PropertyNames.Bolting ?? "Bolting" });
                    break;
                default:
                    names.Add(new string[] { Type.ToString(), ActivityName });
                    break;
            }
            return names;
        }

        /// <summary>
        /// Gets the number of sub activities (phases) of an activity type
        /// </summary>
        /// <param name="type">The activity type</param>
        /// <param name="hasSubFunctions">True if the activity type has more than one sub activity</param>
        /// <param name="isSingleFace">True if the activity times are given per face profile</param>
        /// <returns>The number of sub activities</returns>
        public static int GetSubFunctionInfo(ActivityTypeEnum type, out bool hasSubFunctions, out bool isSingleFace)
        {
            switch (type)
            {
                case ActivityTypeEnum.LoadingTransport:
                case ActivityTypeEnum.LongHoleDrilling:
                case ActivityTypeEnum.Redrill:
                case ActivityTypeEnum.Backfill:
                case ActivityTypeEnum.Any:
                    isSingleFace = false;
                    break;
                default:
                    isSingleFace = true;
                    break;
            }

            switch (type)
            {
                case ActivityTypeEnum.Bolting:
                case ActivityTypeEnum.FaceBolting:
                    hasSubFunctions = true;
                    return 2;
                default:
                    hasSubFunctions = false;
                    return 1;
            }
        }

        /// <summary>
        /// Gets the default value basis of the activity times of an activity type
        /// </summary>
        /// <param name="category">The activity category</param>
        /// <param name="type">The activity type</param>
        /// <returns>The default value basis</returns>
        public static ValueBasisEnum GetDefaultValueBasis(ActivityCategoryEnum category, ActivityTypeEnum type)
        {
            if (category == ActivityCategoryEnum.LongHoleProduction)
            {
                switch (type)
                {
                    case ActivityTypeEnum.Blasting:
                    case ActivityTypeEnum.FaceBolting:
                    case ActivityTypeEnum.FaceMeshing:
                    case ActivityTypeEnum.LoadingTransport:
                        return ValueBasisEnum.AsSet;
                    default:
                        return ValueBasisEnum.PerMeter;
                }
            }

            switch (type)
            {
                case ActivityTypeEnum.Drilling:
                case ActivityTypeEnum.LoadingBlast:
                case ActivityTypeEnum.FaceCleaning:
                case ActivityTypeEnum.FaceScaling:
                case ActivityTypeEnum.Washing:
                case ActivityTypeEnum.WaterCleaning:
                case ActivityTypeEnum.FaceBolting:
                case ActivityTypeEnum.FaceMeshing:
                case ActivityTypeEnum.LoadingTransport:
                    return ValueBasisEnum.AsSet;
                case ActivityTypeEnum.Shotcreting:
                    return ValueBasisEnum.PerCubicMeter;
                default:
                    return ValueBasisEnum.PerMeter;
            }
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// ISerializable - Get the object data
        /// </summary>
        /// <param name="info">The info to serialize in</param>
        /// <param name="context">The context</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("acVer", 1);
            SerializationWriter writer = new SerializationWriter();
            Serialize(writer, context);
            info.AddValue("acData", writer.ToArray());
            writer.Close();
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        /// <param name="info">The information of the serialization</param>
        /// <param name="context">The context</param>
        protected Activity(SerializationInfo info, StreamingContext context)
        {
            int version = info.GetInt32("acVer");
            switch (version)
            {
                case 1:
                    SerializationReader reader = new SerializationReader((byte[])info.GetValue("acData", typeof(byte[])));
                    Deserialize(reader, context);
                    reader.Close();
                    break;
                default:
                    throw new Exception("Not supported version for activity class!");
            }
        }
        #endregion

        #region Framework.Serialization.IOwnedDataSerializable Members
        /// <summary>
        /// Serializes the activity
        /// </summary>
        /// <param name="writer">The writer to use</param>
        /// <param name="context">An optional context</param>
        public virtual void SerializeOwnedData(SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        /// <summary>
        /// Deserializes the activity
        /// </summary>
        /// <param name="reader">The reader to use</param>
        /// <param name="context">An optional context</param>
        public virtual void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        private void Serialize(SerializationWriter writer, object context)
        {
            writer.WriteOptimized((short)1);

            BitVector32 vec = new BitVector32();
            vec[VehicleNeededFlag] = AreVehiclesNeeded;
            vec[AlwaysDoUndoneLengthFlag] = AlwaysDoUndoneLength;
            vec[OnlyByOtherObjectsFlag] = AllowOnlyOtherVehicles;
            vec[PerformAtMasterFlag] = ShallBePerformedAtPrimaryLocation;
            vec[CanRunInParallelFlag] = CanRunInParallel;
            vec[SeveralMastersFlag] = CanSeveralMastersWorkWithActivity;
            vec[ActivityTimesExistFlag] = ActivityTimes != null;
            vec[LTInfoExistFlag] = LTInfo != null;
            writer.Write(vec);

            writer.WriteOptimized((int)Type);
            writer.Write(id);
            writer.Write(activityTypeID);
            writer.Write(ActivityName);
            writer.WriteOptimized((int)ActivityTimeBasis);
            writer.WriteOptimized(AmountPerTurnInPercent);
            writer.Write(Chans2PerformActivity);
            writer.Write(DBID);
            writer.Write(DrillLengthWithoutVehicle);
            writer.Write(ExtraTime);
            writer.Write(Interval);
            writer.WriteOptimized((int)IntervalType);
            writer.Write(MinMetersFromFace);
            writer.WriteOptimized((int)RunType);
            writer.Write(Value);
            writer.Write(ActivityLevel);

            if (ActivityTimes != null)
                ActivityTimes.SerializeOwnedData(writer, context);
            if (LTInfo != null)
                LTInfo.SerializeOwnedData(writer, context);
        }

        private void Deserialize(SerializationReader reader, object context)
        {
            int version = reader.ReadOptimizedInt16();
            switch (version)
            {
                case 1:
                    BitVector32 vec = reader.ReadBitVector32();
                    AreVehiclesNeeded = vec[VehicleNeededFlag];
                    AlwaysDoUndoneLength = vec[AlwaysDoUndoneLengthFlag];
                    AllowOnlyOtherVehicles = vec[OnlyByOtherObjectsFlag];
                    ShallBePerformedAtPrimaryLocation = vec[PerformAtMasterFlag];
                    CanRunInParallel = vec[CanRunInParallelFlag];
                    CanSeveralMastersWorkWithActivity = vec[SeveralMastersFlag];

                    Type = (ActivityTypeEnum)reader.ReadOptimizedInt32();
                    id = reader.ReadGuid();
                    activityTypeID = reader.ReadInt32();
                    ActivityName = reader.ReadString();
                    ActivityTimeBasis = (ActivityTimeTypeEnum)reader.ReadOptimizedInt32();
                    AmountPerTurnInPercent = reader.ReadOptimizedInt32Array();
                    Chans2PerformActivity = reader.ReadInt32();
                    DBID = reader.ReadInt32();
                    DrillLengthWithoutVehicle = reader.ReadDouble();
                    ExtraTime = reader.ReadDouble();
                    Interval = reader.ReadInt32();
                    IntervalType = (IntervalTypeEnum)reader.ReadOptimizedInt32();
                    MinMetersFromFace = reader.ReadInt32();
                    RunType = (RunTypeEnum)reader.ReadOptimizedInt32();
                    Value = reader.ReadInt32();
                    ActivityLevel = reader.ReadInt32();

                    ActivityTimes = null;
                    if (vec[ActivityTimesExistFlag])
                    {
                        ActivityTimes = new DistributionInfoList((ValueBasisEnum)ActivityTimeBasis);
                        ActivityTimes.DeserializeOwnedData(reader, context);
                    }
                    LTInfo = null;
                    if (vec[LTInfoExistFlag])
                    {
                        LTInfo = new LoadingTransportInfoList();
                        LTInfo.DeserializeOwnedData(reader, context);
                    }
                    break;
                default:
                    throw new Exception("Not supported version for activity class!");
            }
        }
        #endregion

        #region enumerations
        /// <summary>
        /// How the activity time is applied (the values match ValueBasisEnum)
        /// </summary>
        public enum ActivityTimeTypeEnum
        {
            AsSet,
            PerMeter,
            PerCubicMeter
        }

        /// <summary>
        /// The type of interval for this activity to perform
        /// </summary>
        public enum IntervalTypeEnum
        {
            Round,
            Meter,
            RoundProbability,
            RoundWithProbability,
            MeterWithProbability,
            None
        }

        /// <summary>
        /// The run type of the activity
        /// </summary>
        public enum RunTypeEnum
        {
            Normal,
            Once,
            Never,
            OnceAndRemove
        }
        #endregion
    }
}
