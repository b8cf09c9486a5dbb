using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Base class of all location objects of a layout (loading bays, recipients, transfer passes, workshops,
    /// production locations and so on). A location is a moving object placed in the layout, with an integer
    /// location ID that transport destinations and other locations refer to, a capacity, the rock types it
    /// may receive and the loading-and-transport statistics gathered during a simulation.
    /// </summary>
    [Serializable]
    public class LocationData : MovingObject, ISerializable
    {
        #region Variables

        /// <summary>
        /// The number of rock types that <see cref="AllowedRockTypeToRecieve"/> holds a flag for
        /// (ore, waste and backfill, indexed by <see cref="RockTypeEnum"/>).
        /// </summary>
        private const int NumberOfRockTypes = 3;

        /// <summary>
        /// The coarse type of this location, given by the constructor of the subclass.
        /// </summary>
        protected LocationTypeEnum type = LocationTypeEnum.Any;

        /// <summary>
        /// The specific kind of this location. Set by each subclass.
        /// </summary>
        public LocationEnum LocationSpecificType;

        /// <summary>
        /// Name of the embedded resource holding the drawing used to show this location.
        /// </summary>
        public string GraphicResource;

        /// <summary>
        /// True if rock can be dumped at this location.
        /// </summary>
        protected bool canRecieveRock = true;

        /// <summary>
        /// The rock types this location accepts, indexed by <see cref="RockTypeEnum"/>
        /// (ore, waste, backfill). All are allowed from the start; see <see cref="AllowNoRock"/>.
        /// </summary>
        public bool[] AllowedRockTypeToRecieve = new bool[NumberOfRockTypes] { true, true, true };

        /// <summary>
        /// The mine area this location belongs to.
        /// </summary>
        protected int area = 0;

        /// <summary>
        /// Holder for an object read in an older format during deserialization, before it is converted.
        /// </summary>
        protected object tempObject = null;

        /// <summary>
        /// Parameters for loading at this location (number of load spots etc.).
        /// </summary>
        public LocationLoadingParametersInfo LocationLoadingParameters;

        /// <summary>
        /// The delay before this location starts working. Null if no start delay is used.
        /// </summary>
        public DistributionInfoList StartDelay = null;

        /// <summary>
        /// Whether vehicles may load less than a full load at this location.
        /// </summary>
        public LoadAmountModeEnum LoadAmountMode = LoadAmountModeEnum.AllowHalfLoads;

        /// <summary>
        /// Rock present at this location when the simulation starts. Null if the location starts empty.
        /// </summary>
        public RockAtStartInfo RockAtStart = null;

        /// <summary>
        /// True if the availability (breakdowns and repairs) of this location shall be simulated.
        /// </summary>
        public bool UseAvailability = false;

        /// <summary>
        /// The location ID, unique among the locations of the model.
        /// </summary>
        private int locationID;

        /// <summary>
        /// The maximum amount of rock in kilos this location can hold, when <see cref="unlimitedCapacity"/> is false.
        /// </summary>
        private long maximumCapacityKilo = 0;

        /// <summary>
        /// True if the capacity of this location is unlimited.
        /// </summary>
        private bool unlimitedCapacity = true;

        /// <summary>
        /// Settings of the loading-and-transport statistics for this location.
        /// </summary>
        private LTStatisticSettings lTSettings = new LTStatisticSettings();

        /// <summary>
        /// Loading-and-transport statistics gathered during the simulation. Null until created.
        /// </summary>
        private LTStatistic lTStatistic = null;

        #endregion

        #region Constructors and serialization

        /// <summary>
        /// Creates a new instance of <see cref="LocationData"/> class with a new location ID.
        /// </summary>
        /// <param name="type">The coarse type of the location</param>
        public LocationData(LocationTypeEnum type)
            : base(type.ToString())
        {
            this.type = type;
            locationID = UniqueID.GetID();
            LocationLoadingParameters = new LocationLoadingParametersInfo();
        }

        /// <summary>
        /// ISerializable constructor
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected LocationData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int version = info.GetInt32("gdVersion");
            switch (version)
            {
                case 1:
                    locationID = info.GetInt32("gdID");
                    UniqueID.SetMinID(locationID);
                    type = (LocationTypeEnum)info.GetValue("gdType", typeof(LocationTypeEnum));
                    LocationSpecificType = (LocationEnum)info.GetValue("gdLST", typeof(LocationEnum));
                    GraphicResource = info.GetString("gdGR");
                    canRecieveRock = info.GetBoolean("gdCRR");
                    AllowedRockTypeToRecieve = (bool[])info.GetValue("gdARTR", typeof(bool[]));
                    if (AllowedRockTypeToRecieve == null || AllowedRockTypeToRecieve.Length < NumberOfRockTypes)
                    {
                        bool[] allowed = new bool[NumberOfRockTypes];
                        if (AllowedRockTypeToRecieve != null)
                        {
                            Array.Copy(AllowedRockTypeToRecieve, allowed, AllowedRockTypeToRecieve.Length);
                        }
                        AllowedRockTypeToRecieve = allowed;
                    }
                    area = info.GetInt32("gdArea");
                    maximumCapacityKilo = info.GetInt64("gdMCK");
                    unlimitedCapacity = info.GetBoolean("gdUC");
                    LocationLoadingParameters = (LocationLoadingParametersInfo)info.GetValue("gdLLP", typeof(LocationLoadingParametersInfo));
                    StartDelay = (DistributionInfoList)info.GetValue("gdSD", typeof(DistributionInfoList));
                    LoadAmountMode = (LoadAmountModeEnum)info.GetValue("gdLAM", typeof(LoadAmountModeEnum));
                    RockAtStart = (RockAtStartInfo)info.GetValue("gdRAS", typeof(RockAtStartInfo));
                    UseAvailability = info.GetBoolean("gdUA");
                    lTSettings = (LTStatisticSettings)info.GetValue("gdLTS", typeof(LTStatisticSettings));
                    if (lTSettings == null)
                    {
                        lTSettings = new LTStatisticSettings();
                    }
                    if (LayoutData.SaveOutputData)
                    {
                        lTStatistic = (LTStatistic)info.GetValue("gdLTSt", typeof(LTStatistic));
                    }
                    break;
                default:
                    throw new Exception("Not supported version for location class!");
            }
        }

        /// <summary>
        /// Serialization support. Subclasses call this first and then add their own values.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gdVersion", 1);
            info.AddValue("gdID", locationID);
            info.AddValue("gdType", type);
            info.AddValue("gdLST", LocationSpecificType);
            info.AddValue("gdGR", GraphicResource);
            info.AddValue("gdCRR", canRecieveRock);
            info.AddValue("gdARTR", AllowedRockTypeToRecieve);
            info.AddValue("gdArea", area);
            info.AddValue("gdMCK", maximumCapacityKilo);
            info.AddValue("gdUC", unlimitedCapacity);
            info.AddValue("gdLLP", LocationLoadingParameters);
            info.AddValue("gdSD", StartDelay);
            info.AddValue("gdLAM", LoadAmountMode);
            info.AddValue("gdRAS", RockAtStart);
            info.AddValue("gdUA", UseAvailability);
            info.AddValue("gdLTS", lTSettings);
            if (LayoutData.SaveOutputData)
            {
                info.AddValue("gdLTSt", lTStatistic);
            }
        }

        #endregion

        #region Rock handling

        /// <summary>
        /// Disallows all rock types at this location. A subclass then allows the rock types it accepts
        /// through <see cref="AllowedRockTypeToRecieve"/>.
        /// </summary>
        public void AllowNoRock()
        {
            if (AllowedRockTypeToRecieve == null || AllowedRockTypeToRecieve.Length < NumberOfRockTypes)
            {
                AllowedRockTypeToRecieve = new bool[NumberOfRockTypes];
            }
            for (int i = 0; i < AllowedRockTypeToRecieve.Length; i++)
            {
                AllowedRockTypeToRecieve[i] = false;
            }
        }

        #endregion

        #region Verification and updates

        /// <summary>
        /// Verifies input from user such that the location object is valid for simulation.
        /// Subclasses call this first and add their own checks when it succeeds.
        /// </summary>
        /// <param name="layout">The layout the location belongs to</param>
        /// <param name="checkedCycles">Holds info about what cycles have been checked</param>
        /// <param name="LocationRequirements">Will be appended with the location requirements for this location</param>
        /// <param name="error">Empty if the location is valid; otherwise the reasons why not</param>
        /// <returns>True if ok</returns>
        public virtual bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            error = "";
            if (checkedCycles == null)
            {
                checkedCycles = new ActivityCycleList();
            }
            if (LocationRequirements == null)
            {
                LocationRequirements = new List<LocationRequirementInfo>();
            }
            if (!Helper.CheckString(Name))
            {
                error += string.Format("A location of type {0} has no name!\n", LocationSpecificType);
            }
            if (!IsPositioned())
            {
                error += string.Format("At {0}: The location is not placed in the layout!\n", Name);
            }
            if (canRecieveRock)
            {
                bool anyRock = false;
                for (int i = 0; AllowedRockTypeToRecieve != null && i < AllowedRockTypeToRecieve.Length; i++)
                {
                    anyRock |= AllowedRockTypeToRecieve[i];
                }
                if (!anyRock)
                {
                    error += string.Format("At {0}: The location can receive rock but no rock type is allowed!\n", Name);
                }
            }
            return error.Length == 0;
        }

        /// <summary>
        /// A location is removed from the layout. Subclasses reset their references to it.
        /// </summary>
        /// <param name="loc2Remove">The location that is removed</param>
        public virtual void ObjectRemoved(LocationData loc2Remove)
        {
        }

        /// <summary>
        /// The ID of a transport destination has changed from <paramref name="fromID"/> to <paramref name="toID"/>.
        /// Subclasses holding transport destinations update them.
        /// </summary>
        /// <param name="fromID">The old location ID</param>
        /// <param name="toID">The new location ID</param>
        public virtual void UpdateTransportDestinations(int fromID, int toID)
        {
        }

        /// <summary>
        /// Cleanup the location before it is removed from the layout. Subclasses release their links
        /// to other locations of the layout.
        /// </summary>
        /// <param name="layout">the layout</param>
        public virtual void CleanUp(LayoutData layout)
        {
        }

        /// <summary>
        /// Removes the use of face profiles from the time distributions of this location.
        /// </summary>
        public virtual void RemoveUseFaceProfiles()
        {
            if (StartDelay != null)
            {
                StartDelay.RemoveUseFaceProfiles();
            }
        }

        /// <summary>
        /// Give the location possibility to react on changes of the rock profile list:
        /// rock at start of a removed profile is dropped.
        /// </summary>
        /// <param name="list">the remaining profiles</param>
        internal virtual void RockPropertyListChanged(RockProfileList list)
        {
            if (RockAtStart != null && RockAtStart.RockType != null && list != null &&
                list.FindProfile(RockAtStart.RockType.GUID) == null)
            {
                RockAtStart = null;
            }
        }

        /// <summary>
        /// React on a face profile list that has been rearranged: start delays of removed profiles are dropped.
        /// </summary>
        /// <param name="list">the remaining profiles</param>
        internal virtual void FaceProfileListChanged(FaceProfileList list)
        {
            if (StartDelay == null || list == null)
                return;
            List<Guid> ids = StartDelay.GetFaceProfileIDs();
            if (ids != null)
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    if (list.FindProfile(ids[i]) == null)
                    {
                        StartDelay.Remove4Face(ids[i]);
                    }
                }
            }
        }

        /// <summary>
        /// React on a changed shift schedule list. Subclasses using a shift schedule drop it if it was removed.
        /// </summary>
        /// <param name="list">the remaining shift schedules</param>
        public virtual void ShiftScheduleListChanged(ShiftList list)
        {
        }

        #endregion

        #region Periodic statistics

        /// <summary>
        /// Saves the loading-and-transport statistics of a period.
        /// </summary>
        /// <param name="period">The period, same as period index value</param>
        /// <param name="periodStartSecs">Start of the period in seconds from simulation start</param>
        /// <param name="periodEndSecs">End of the period in seconds from simulation start</param>
        /// <returns>The data, or null if this location has no data for the period</returns>
        public virtual byte[] SavePeriodicData(int period, double periodStartSecs, double periodEndSecs)
        {
            if (lTStatistic == null)
                return null;

            LocationLoadInfoPerPeriod dump = null;
            LocationLoadInfoPerPeriod hauled = null;
            object fillGrade = null;
            if (lTStatistic.StatisticPeriodDumpInfo != null)
            {
                dump = lTStatistic.StatisticPeriodDumpInfo.Find(delegate(LocationLoadInfoPerPeriod ll) { return ll.MeasurePeriod == period; });
            }
            if (lTStatistic.StatisticPeriodHauledAmountInfo != null)
            {
                hauled = lTStatistic.StatisticPeriodHauledAmountInfo.Find(delegate(LocationLoadInfoPerPeriod ll) { return ll.MeasurePeriod == period; });
            }
            if (lTStatistic.StatisticsFillGrade != null && period >= 0 && period < lTStatistic.StatisticsFillGrade.Count)
            {
                fillGrade = lTStatistic.StatisticsFillGrade[period];
            }
            if (dump == null && hauled == null && fillGrade == null)
                return null;

            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, new object[] { dump, hauled, fillGrade });
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Restores the data of a period saved by <see cref="SavePeriodicData"/>.
        /// </summary>
        /// <param name="period">The period</param>
        /// <param name="data">The data</param>
        public virtual void LoadPeriodicData(int period, byte[] data)
        {
            if (data == null || data.Length == 0)
                return;

            object[] values;
            using (MemoryStream stream = new MemoryStream(data))
            {
                values = (object[])new BinaryFormatter().Deserialize(stream);
            }
            if (lTStatistic == null)
            {
                lTStatistic = new LTStatistic(lTSettings, period);
            }
            LocationLoadInfoPerPeriod dump = (LocationLoadInfoPerPeriod)values[0];
            LocationLoadInfoPerPeriod hauled = (LocationLoadInfoPerPeriod)values[1];
            if (dump != null)
            {
                if (lTStatistic.StatisticPeriodDumpInfo == null)
                {
                    lTStatistic.StatisticPeriodDumpInfo = new List<LocationLoadInfoPerPeriod>();
                }
                lTStatistic.StatisticPeriodDumpInfo.Add(dump);
            }
            if (hauled != null)
            {
                if (lTStatistic.StatisticPeriodHauledAmountInfo == null)
                {
                    lTStatistic.StatisticPeriodHauledAmountInfo = new List<LocationLoadInfoPerPeriod>();
                }
                lTStatistic.StatisticPeriodHauledAmountInfo.Add(hauled);
            }
            if (values[2] != null)
            {
                if (lTStatistic.StatisticsFillGrade == null)
                {
                    lTStatistic.StatisticsFillGrade = new List<double>();
                }
                lTStatistic.StatisticsFillGrade.Add((double)values[2]);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The location ID, unique among the locations of the model. Transport destinations and other
        /// locations refer to a location by this ID. (The Guid of the scene element is <see cref="SceneElement.ID"/>.)
        /// </summary>
        public new int ID
        {
            get { return locationID; }
            set
            {
                locationID = value;
                UniqueID.SetMinID(value);
            }
        }

        /// <summary>
        /// Whether rock can be taken to this location.
        /// </summary>
        internal bool CanRecieveRock
        {
            get { return canRecieveRock; }
        }

        /// <summary>
        /// The mine area this location belongs to.
        /// </summary>
        public int Area
        {
            get { return area; }
            set { area = value; }
        }

        /// <summary>
        /// The maximum amount of rock in kilos this location can hold; -1 if the capacity is unlimited.
        /// Setting a negative value makes the capacity unlimited.
        /// </summary>
        public long MaximumCapacityKilo
        {
            get { return unlimitedCapacity ? -1 : maximumCapacityKilo; }
            set
            {
                if (value < 0)
                {
                    unlimitedCapacity = true;
                }
                else
                {
                    maximumCapacityKilo = value;
                    unlimitedCapacity = false;
                }
            }
        }

        /// <summary>
        /// True if the capacity of this location is unlimited. Setting it false restores the last set capacity.
        /// </summary>
        public bool UnlimitedCapacity
        {
            get { return unlimitedCapacity; }
            set { unlimitedCapacity = value; }
        }

        /// <summary>
        /// The transport methods that can be used from this location. None by default.
        /// </summary>
        public virtual TransportMethodEnum[] AllowedTransportMethods
        {
            get { return new TransportMethodEnum[0]; }
        }

        /// <summary>
        /// The activity cycles performed at this location. Empty by default.
        /// </summary>
        public virtual List<ActivityCycle> ActivityCycles
        {
            get { return new List<ActivityCycle>(); }
        }

        /// <summary>
        /// Settings of the loading-and-transport statistics for this location.
        /// </summary>
        public LTStatisticSettings LTSettings
        {
            get { return lTSettings; }
            set { lTSettings = value; }
        }

        /// <summary>
        /// Loading-and-transport statistics gathered during the simulation. Null until created.
        /// </summary>
        public LTStatistic LTStatistic
        {
            get { return lTStatistic; }
            set { lTStatistic = value; }
        }

        #endregion
    }
}
