using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Reflection;
using System.Collections.Specialized;

using log4net;

using SyvoLia.Core;
using SyvoLia.WorkManagement;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Instance members describe one model, while static members are shared by every instance in
	/// the process. Loading a model saved with globals, or assigning any Defined* property,
	/// therefore changes the definitions that all other holders see.
	/// </summary>
	public class ModelDataHolder
	{
        #region Constructors
        /// <summary>
        /// Used by Clone and ReadModelFromBinaryData as well, so every copy or loaded model gets a
        /// fresh random ModelID unless SetModelID is called afterwards.
        /// </summary>
        public ModelDataHolder()
		{
            ModelID = Guid.NewGuid();

            // The distribution is registered only while the manager's list is empty, so
            // constructing many holders does not add the same default distribution again.
            if (UserDefinedDistributionManager.UserDefinedDistributions.Count == 0)
            {
                UserDefinedDistributionManager.AddDistribution(new BlockExtraTimeDistribution());
            }
		}

        /// <summary>
        /// Keeps the given ID and, unlike the parameterless constructor, leaves the user-defined
        /// distribution manager untouched.
        /// </summary>
        public ModelDataHolder(Guid modelID)
        {
            ModelID = modelID;
        }

        #endregion

        #region Delegates
        /// <summary>
        /// Raised by the Vehicles setter with the holder itself as argument, on every assignment
        /// including null.
        /// </summary>
        public delegate void ModelDataContentChangedDelegate(ModelDataHolder modelData);
        public event ModelDataContentChangedDelegate VehiclesChangedEvent;

        public delegate void UnitSystemDelegate();
        /// <summary>
        /// Raised first by the Settings setter and on demand by TriggerAfterUnitChangedEvent. It
        /// carries no arguments, so handlers read the new values from Settings.
        /// </summary>
        public event UnitSystemDelegate AfterUnitSystemChangedEvent;

        public delegate void CurrencyDelegate();
        public event CurrencyDelegate CurrencyChangedEvent;

        /// <summary>
        /// VehicleAddedEvent and VehicleRemovedEvent are never raised by property setters. They
        /// fire only through TriggerVehicleAddedEvent and TriggerVehicleRemovedEvent.
        /// </summary>
        public delegate void VehicleChangedDelegate(MineVehicle veh);
        public event VehicleChangedDelegate VehicleAddedEvent;
        public event VehicleChangedDelegate VehicleRemovedEvent;

        public delegate void VehicleChangedNameDelegate(MineVehicle veh, string newName);
        public event VehicleChangedNameDelegate VehicleChangedNameEvent;

        /// <summary>
        /// Static events such as this one belong to the type rather than to one holder. A handler
        /// stays subscribed, and its target stays reachable, until it unsubscribes explicitly.
        /// </summary>
        public delegate void MaterialListChangedDelegate(MaterialList list);
        public static event MaterialListChangedDelegate MaterialListChangedEvent;

        /// <summary>
        /// The bool passed is Settings.UseEasyShiftScheduling at the moment
        /// TriggerShiftScheduleModeEvent is called.
        /// </summary>
        public delegate void ShiftScheduleMode(bool UseEasyShiftScheduling);
        public event ShiftScheduleMode ShiftScheduleModeEvent;

        /// <summary>
        /// Receives settings.WorkTimeDistributionType as the new index when
        /// TriggerWorkTimeDistributionModeEvent runs.
        /// </summary>
        public delegate void WorkTimeTypeDelegate(int newIndex);
        public event WorkTimeTypeDelegate WorkTimeTypeChangedEvent;

        public delegate void ShiftScheduleListChangedDelegate(ShiftList list);
        /// <summary>
        /// No setter raises this event. DefinedShiftSchedules assigns silently, so callers use
        /// TriggerShiftScheduleListChangedEvent to notify listeners.
        /// </summary>
        public static event ShiftScheduleListChangedDelegate ShiftScheduleListChangedEvent;

        public delegate void AvailabilityMode(bool UseEasyAvailability);
        public event AvailabilityMode AvailabilityModeEvent;

        public delegate void DefinedActivityCyclesChangedDelegate(ActivityCycleList list);
        public static event DefinedActivityCyclesChangedDelegate ActivityCycleListChangedEvent;

        public delegate void ShiftExceptionChangedDelegate(ShiftExceptionsList obj);
        public static event ShiftExceptionChangedDelegate ShiftExceptionChangedEvent;

        public delegate void RockProfileListChangedDelegate(RockProfileList list);
        /// <summary>
        /// Raised only from TriggerRockPropertiesListChangedEvent, because the
        /// DefinedRockProperties setter does not raise it.
        /// </summary>
        public static event RockProfileListChangedDelegate RockProfileListChangedEvent;

        public delegate void VehiclesChangedDelegate(VehicleList vehList);
        public static event VehiclesChangedDelegate DefinedVehiclesChangedEvent;

        public delegate void OperatorCostListChangedDelegate(OperatorCostList list);
        public static event OperatorCostListChangedDelegate OperatorCostListChangedEvent;

        public delegate void ResourcePoolListChangedDelegate(ResourcePoolDataList list);
        /// <summary>
        /// An instance event, raised only when ResourcePools is given a different reference. Direct
        /// writes to the field, as in Clone and ClearModelData, do not raise it.
        /// </summary>
        public event ResourcePoolListChangedDelegate ResourcePoolListChangedEvent;

        public delegate void DefinedUserActivitiesChangedDelegate(ActivityCycle list);
        public static event DefinedUserActivitiesChangedDelegate DefinedUserActivitiesChangedEvent;

        public delegate void DrillPatternListChangedDelegate(DrillPatternList list);
        public static event DrillPatternListChangedDelegate DrillPatternListChangedEvent;

        public delegate void FaceProfileListChangedDelegate(FaceProfileList list);
        public static event FaceProfileListChangedDelegate FaceProfileListChangedEvent;

        /// <summary>
        /// The static DefinedLightVehicleDisturbances setter passes its
        /// LightVehicleDisturbanceConfigurationList as this List argument.
        /// </summary>
        public delegate void LightVehicleDisturbanceChangedDelegate(List<LightVehicleDisturbanceConfiguration> list);
        public static event LightVehicleDisturbanceChangedDelegate LightVehicleDisturbanceChangedEvent;

        /// <summary>
        /// Raised last of the three notifications in the Settings setter, after the unit system and
        /// currency events.
        /// </summary>
        public event ModelDataContentChangedDelegate GlobalSettingsChangedEvent;

        public delegate void DefinedAttributesChangedDelegate(AttributeList list);
        public static event DefinedAttributesChangedDelegate DefinedAttributesChangedEvent = null;

        /// <summary>
        /// Receives both the previous and the new collection, so handlers can compare them. The
        /// setter raises it only when the two differ.
        /// </summary>
        public delegate void ActivityPrecheckInfosChangedDelegate(List<ActivityPrecheckInfoList> oldList, List<ActivityPrecheckInfoList> newList);
        public static event ActivityPrecheckInfosChangedDelegate ActivityPrecheckInfosChangedEvent = null;

        #endregion Delegates

        #region Enums

        /// <summary>
        /// Importing makes the Layout setter store the layout but skip GetDefaults and the clean-up
        /// of face and rock profile references. Normal, the default value of the field, runs both.
        /// </summary>
        public enum ModelDataStateEnum
        {
            Normal,
            Importing
        }

        /// <summary>
        /// Integer keys into UserData. During save, the two view-settings keys are written as -1
        /// placeholders and dropped on load, so they never survive a round trip through the binary
        /// format.
        /// </summary>
        public enum UserDataTypeEnum : int
        {
            SimulationID = 1,
            UseAnimation = 2,
            AnimationUpdateInterval = 3,
            StartDirectly = 4,
            StartState = 5,
            ViewSettingsFor3D = 100,
            ViewSettingsForAnimation = 101
        }

        /// <summary>
        /// Tags that mark each block in the periodic data stream. They are implicitly numbered from
        /// 0, so reordering the members would change the tags already stored and make saved data
        /// load into the wrong handler.
        /// </summary>
        private enum DataTypeEnum : int
        {
            SegmentStatistics,
            VehicleStatistics,
            LayoutData,
            LocationStatistics
        }

        #endregion

        #region Public Properties

        public static log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(ModelDataHolder));

        /// <summary>
        /// The only activity-related static list that starts as an empty list rather than null. The
        /// DefinedFaceProfiles setter relies on this when it checks Count before forwarding
        /// changes.
        /// </summary>
        private static ActivityCycleList definedActivityCycles = new ActivityCycleList();

        /// <summary>
        /// When one of these three flags is true, the matching list is treated as shared.
        /// ClearModelData leaves it alone, and the per-model save sections write only a false
        /// marker for it. When the flag is false, the list is cleared with the model and saved and
        /// loaded with it.
        /// </summary>
        public static bool UseRockPropertiesAsGlobalData = true;
        public static bool UseShiftScheduleAsGlobalData = true;
        public static bool UseOperatorCostsAsGlobalData = true;

        /// <summary>
        /// Stays null until a load or caller assigns it. ClearModelData and the save code both
        /// check for null before using it.
        /// </summary>
        private static ShiftList definedShiftSchedules = null;
        private static ShiftExceptionsList definedShiftExceptions = null;
        /// <summary>
        /// A public static field with no setter logic, so assigning it raises no event. It is saved
        /// and loaded only as part of the globals block.
        /// </summary>
        public static RockSubTypeList DefinedRockSubTypes = null;
        private static RockProfileList definedRockProperies = new RockProfileList();
        private static VehicleList definedVehicles = new VehicleList();
        private static OperatorCostList definedOperatorCosts = new OperatorCostList();
        private static AttributeList definedAttributes = null;
        private static ActivityCycle userDefinedActivities = null;
        private static DrillPatternList definedDrillPatterns = new DrillPatternList();
        private static FaceProfileList definedFaceProfiles = new FaceProfileList();
        private static LightVehicleDisturbanceConfigurationList definedLightVehicleDisturbances = null;
        private static ActivityPrecheckInfoListCollection definedActivityPrecheckInfos = null;
        /// <summary>
        /// No initializer, so DefinedMaterials is null until assigned. The save code then sets the
        /// MaterialsExist bit to false.
        /// </summary>
        private static MaterialList definedMaterials;
        /// <summary>
        /// Defaults to Normal, the enum's zero value. Set it to Importing before assigning Layout
        /// to stop the setter's post-processing.
        /// </summary>
        public ModelDataStateEnum ModelDataState;

        /// <summary>
        /// Set by the constructors and by SetModelID, and never written to the binary stream by
        /// SaveModelToBinaryData.
        /// </summary>
        public Guid ModelID { get; private set; }

        public IWorkManager WorkManagerPlugin;

        /// <summary>
        /// Static like the Defined* lists, but it is neither saved nor loaded by the binary methods
        /// here.
        /// </summary>
        public static MineralList DefinedMinerals;
        public ControllerObjectList ControllerObjects;
        public bool RunInEasyMode;
        public List<TimeMeasureInfo> TimeMeasures;
        public LoadingTransportStatCollectorInfo LoadingTransportStatInfo;
        /// <summary>
        /// While true, the Results setter refuses every assignment and only prints a message.
        /// ClearModelData resets it to false before it clears Results, so that clearing can go
        /// through.
        /// </summary>
        public bool PreserveResultsData;
        /// <summary>
        /// Deep-copied by Clone when present, but it is not part of the binary save format.
        /// </summary>
        public AreaAvailabilityList AreaAvailabilities;
        public int LoadedFromDatabaseFormatVersion;


        /// <summary>
        /// Gets/sets vehicle list.
        /// </summary>
        public VehicleList Vehicles
        {
            get { return vehicles; }
            set 
            { 
                // No equality check is made, so assigning the same list again still notifies
                // subscribers.
                vehicles = value;
                if (VehiclesChangedEvent != null)
                    VehiclesChangedEvent(this); 
            }
        }

        private VehicleList vehicles = new VehicleList();

        /// <summary>
        /// Gets/sets the settings.
        /// </summary>
        public GeneralSettings Settings
        {
            get { return settings; }
            set 
            { 
                // The three events fire in a fixed order, unit system, currency and global
                // settings, even when the same instance is assigned again.
                settings = value;
                if (AfterUnitSystemChangedEvent != null)
                    AfterUnitSystemChangedEvent();
                if (CurrencyChangedEvent != null)
                    CurrencyChangedEvent();
                if (GlobalSettingsChangedEvent != null)
                    GlobalSettingsChangedEvent(this);
            }
        }

        /// <summary>
        /// Gets/sets The list of material types
        /// </summary>
        public static MaterialList DefinedMaterials
        {
            get 
            { 
                return definedMaterials; 
            }
            set 
            { 
                // Raises the static event with the new list on every assignment, including null,
                // with no equality check.
                definedMaterials = value;
                if (MaterialListChangedEvent != null)
                  MaterialListChangedEvent(value);
            }
        }

        /// <summary>
        /// Gets/sets the defined activity cycles.
        /// </summary>
        public static ActivityCycleList DefinedActivityCycles
        {
            get 
            { 
                return definedActivityCycles; 
            }
            set 
            { 
                // Replaces the shared cycle list without comparing it to the old one.
                // DefinedFaceProfiles later forwards profile changes to whatever list is current
                // here.
                definedActivityCycles = value;
                if (ActivityCycleListChangedEvent != null)
                    ActivityCycleListChangedEvent(value);
            }
        }


        /// <summary>
        /// Gets/sets the defined face profiles.
        /// </summary>
        public static FaceProfileList DefinedFaceProfiles
        {
            get
            {
                return definedFaceProfiles;
            }
            set
            {
                // The comparison stops a reassignment of the same list from firing events and from
                // walking the activity cycles again.
                if (value != definedFaceProfiles)
                {
                    definedFaceProfiles = value;
                    if (FaceProfileListChangedEvent != null)
                        FaceProfileListChangedEvent(value);
                    // The new face profile list is pushed into the shared activity cycles so they
                    // can refresh their profile references. This is skipped when there are no
                    // cycles.
                    if (DefinedActivityCycles != null && DefinedActivityCycles.Count > 0)
                        DefinedActivityCycles.FaceProfileListChanged(value);
                }
            }
        }

        /// <summary>
        /// Gets/sets the defined shift schedules.
        /// </summary>
        public static ShiftList DefinedShiftSchedules
        {
            get { return definedShiftSchedules; }
            // Plain assignment with no event. Call TriggerShiftScheduleListChangedEvent afterwards
            // if listeners must learn about the new list.
            set 
            { 
                definedShiftSchedules = value;
            }
        }

        /// <summary>
        /// Gets/sets The defined shift exceptions.
        /// </summary>
        public static ShiftExceptionsList DefinedShiftExceptions
        {   
            get { return definedShiftExceptions; }
            set 
            { 
                // Only a different reference is stored and announced. Assigning null when a list
                // is set counts as a change and raises the event with null.
                if (value != definedShiftExceptions)
                {
                    definedShiftExceptions = value;
                    if (ShiftExceptionChangedEvent != null)
                        ShiftExceptionChangedEvent(value);
                }
            }
        }


        /// <summary>
        /// Gets/sets the defined rock properties.
        /// </summary>
        public static RockProfileList DefinedRockProperties
        {
            get { return definedRockProperies; }
            set 
            { 
                // No event is raised here, and TriggerRockPropertiesListChangedEvent exists for
                // that purpose. The Layout setter reads this list to validate section references.
                definedRockProperies = value; 
            }
        }

        /// <summary>
        /// Gets/sets the defined vehicles (not the simulated).
        /// </summary>
        public static VehicleList DefinedVehicles
        {
            get { return definedVehicles; }
            set 
            { 
                // Holds vehicle definitions shared across models, kept apart from the per-model
                // Vehicles list.
                definedVehicles = value;
                if (DefinedVehiclesChangedEvent != null)
                    DefinedVehiclesChangedEvent(value);
            }
        }


        /// <summary>
        /// Gets/sets the defined operator cost list.
        /// </summary>
        public static OperatorCostList DefinedOperatorCosts
        {
            get { return definedOperatorCosts; }
            set 
            { 
                definedOperatorCosts = value;
                if (OperatorCostListChangedEvent != null)
                    OperatorCostListChangedEvent(value);
            }
        }

        public static ActivityPrecheckInfoListCollection DefinedActivityPrecheckInfos
        { 
            get
            {
                return definedActivityPrecheckInfos;
            }
            set
            {
                if (definedActivityPrecheckInfos != value)
                {
                    // ActivityPrecheckInfoListCollection can be assigned to a
                    // List<ActivityPrecheckInfoList>, so the old value is captured before the
                    // field is overwritten and is passed to handlers as the first argument.
                    List<ActivityPrecheckInfoList> oldList = definedActivityPrecheckInfos;
                    definedActivityPrecheckInfos = value;
                    if (ActivityPrecheckInfosChangedEvent != null)
                        ActivityPrecheckInfosChangedEvent(oldList, value);
                }   
            }
        }

        public static AttributeList DefinedAttributes
        {
            get
            {
                return definedAttributes;
            }

            set
            {
                // Only a different reference is stored and announced, with the same rule as the
                // other change-only setters.
                if (definedAttributes != value)
                {
                    definedAttributes = value;
                    if (DefinedAttributesChangedEvent != null)
                        DefinedAttributesChangedEvent(value);
                }
            }
        }

        /// <summary>
        /// Gets/sets the resource pool data.
        /// </summary>
        public ResourcePoolDataList ResourcePools
        {
            get { return resourcePools; }
            set 
            { 
                // Change-only setter. ReadModelFromBinaryData assigns through it, so loading
                // raises the event, while Clone and ClearModelData write the field directly and
                // raise nothing.
                if (value != resourcePools)
                {
                    resourcePools = value;
                    if (ResourcePoolListChangedEvent != null)
                        ResourcePoolListChangedEvent(value);
                }
            }
        }

        private ResourcePoolDataList resourcePools;

        /// <summary>
        /// Gets/sets the defined user activities.
        /// </summary>
        public static ActivityCycle UserDefinedActivities
        {
            get { return userDefinedActivities; }
            set 
            { 
                // The field is stored first, so that both the event handlers and the rock profile
                // update below see the new activities.
                userDefinedActivities = value;
                if (DefinedUserActivitiesChangedEvent != null)
                    DefinedUserActivitiesChangedEvent(userDefinedActivities);

                // Passes null as the first argument and the new activity cycle as the second, so
                // every rock profile refreshes against the new user-defined activities.
                if (DefinedRockProperties != null)
                    DefinedRockProperties.UpdateActivities(null, value);
            }
        }

        /// <summary>
        /// Gets/sets the defined drill patterns.
        /// </summary>
        public static DrillPatternList DefinedDrillPatterns
        {
            get { return definedDrillPatterns; }
            set 
            { 
                definedDrillPatterns = value;
                if (DrillPatternListChangedEvent != null)
                    DrillPatternListChangedEvent(value);
            }
        }

        /// <summary>
        /// Gets/sets the face profiles that are active in this simulation.
        /// </summary>
        public FaceProfileList ActiveFaceProfiles
        {
            get { return activeFaceProfiles; }
            // Plain assignment with no event. Saving writes this list only when it is non-null and
            // records that in the ActiveFaceProfilesExist bit.
            set { activeFaceProfiles = value; }
        }

        private FaceProfileList activeFaceProfiles;

        /// <summary>
        /// Gets/sets the defined light vehicle disturbances.
        /// </summary>
        public static LightVehicleDisturbanceConfigurationList DefinedLightVehicleDisturbances
        {
            get { return definedLightVehicleDisturbances; }
            set 
            { 
                // Raises the event on every assignment. Handlers can forward the list to
                // UpdateLightVehicleDisturbanceInfo to update the layout.
                definedLightVehicleDisturbances = value;
                if (LightVehicleDisturbanceChangedEvent != null)
                    LightVehicleDisturbanceChangedEvent(value);
            }
        }

        /// <summary>
        /// Gets/sets layout data.
        /// </summary>
        public LayoutData Layout
        {
            get { return layout; }
            set
            {
                // A null assignment is ignored and the previous layout is kept. Even
                // ClearModelData assigns a new empty LayoutData rather than null.
                if (value != null)
                {
                    // Stored before the state check, so that in Importing state the layout is kept
                    // as it is, without defaults or reference clean-up.
                    layout = value;

                    // Only Normal continues to the post-processing below. Importing, and any other
                    // value a cast could produce, return at once.
                    switch (ModelDataState)
                    {
                        case ModelDataStateEnum.Normal:
                            break;
                        case ModelDataStateEnum.Importing:
                            return;
                        default:
                            return;
                    }

                    // Defaults are applied before the reference check so the section list below
                    // reflects the completed layout.
                    layout.GetDefaults();

                    //Make the references to the FaceProfiles a bit more flexible.
                    List<SectionData> secList = layout.GetSectionList();
                    SectionData sec = null;
                    FaceProfile fp = null;
                    RockProfile rp = null;

                    for (int j = 0; j < secList.Count; j++)
                    {
                        // Null entries in the section list are skipped rather than treated as
                        // errors.
                        if (secList[j] != null)
                        {
                            sec = secList[j];
                            Guid temp1 = sec.FaceProfileGuid;

                            // Guid.Empty means no profile is linked, so those sections need no
                            // lookup.
                            if (!temp1.Equals(Guid.Empty))
                            {
                                fp = DefinedFaceProfiles.FindProfile(sec.FaceProfileGuid);
                                if (fp == null)
                                {
                                    sec.FaceProfileGuid = Guid.Empty; //<- don't want to clear attachement loss on the section - then I'll never get the specified number of trucks to pass...
                                }
                            }

                            // DefinedRockProperties is dereferenced here, so it must not be null
                            // whenever a section carries a rock property GUID.
                            if (!sec.RockPropertyGUID.Equals(Guid.Empty))
                            {
                                rp = DefinedRockProperties.FindProfile(sec.RockPropertyGUID);
                                if (rp == null)
                                {
                                    sec.RockPropertyGUID = Guid.Empty;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets/sets the simulation results.
        /// </summary>
        public OutputData Results
        {
            // Returns the field without taking ResultsLock. Callers that need a consistent view
            // pair LockResultsForReading with ReleaseResultsLockForReading around their use.
            get { return results; }

            set
            {
                try
                {
                    // When preserving, the assignment is dropped and only a message is printed, so
                    // the old results remain in place.
                    if (PreserveResultsData)
                    {
                        Console.WriteLine("Result data shall be preserved, but a process is setting it!");
                    }
                    else
                    {
                        // Retries in 2000 ms attempts and logs each timeout. The setter blocks
                        // until the writer lock is granted, with no upper bound.
                        while (!LockResultsForWriting(2000))
                        {
                            Logger.InfoFormat("Writer lock for results could not be set due to timeout. Will try again.");
                        }
                        results = value;
                        // ReaderWriterLock.ReleaseLock frees the lock however many times this
                        // thread acquired it.
                        ResultsLock.ReleaseLock();
                    }
                }
                catch (ApplicationException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }

        private OutputData results;
        /// <summary>
        /// Copied by Clone but not included in the binary model format.
        /// </summary>
        public string SimulationComments = "";

        /// <summary>
        /// Used for passing arbitrary data. (must be serializable)
        /// </summary>
        public Dictionary<int, object> UserData = new Dictionary<int, object>();

        #endregion
        /// <summary>
        /// A kind of cross reference. SimulationID is a sequential number, whereas SectionData's ID value is not necessarily
        /// sequential.
        /// </summary>
        public System.Collections.Generic.Dictionary<int,SectionData> SimToSegmentConnections = new Dictionary<int, SectionData>();

        private GeneralSettings settings = new GeneralSettings();

        private LayoutData layout = new LayoutData();

        /// <summary>
        /// Guards results. Writers are the Results setter and LoadPeriodicData, while readers use
        /// LockResultsForReading.
        /// </summary>
        private ReaderWriterLock ResultsLock = new ReaderWriterLock();

        public ModelDataStatus SimulationModelCreationStatus;

        /// <summary>
        /// This routine modifies a date value so that it matches the beginning of a 
        /// set report period (one day, one week, one month, etc.)
        /// </summary>
        /// <param name="dt">input date</param>
        /// <returns>date that matches a report period</returns>
        public static double AdjustReportDate(DateTime dt, ReportLengthEnum reportLength) 
        {
            // Returns a non-positive number of seconds that, added to dt, gives the start of its
            // report period. For OneDay, 14:30:00 returns -52200. For OneWeek, periods start on
            // Monday: Wednesday 08:00 gives 2 days 8 hours, or -201600, and Sunday gives DayOfWeek
            // 0 - 1 = -1, adjusted to 6 days. Monday at exactly midnight breaks out of the switch
            // and returns 0, as do unlisted enum values. The TimeSpan.MinValue start value is
            // never returned.
            TimeSpan ts = TimeSpan.MinValue;
            switch (reportLength) 
            {
                case ReportLengthEnum.OneDay:
                    ts = new TimeSpan(0, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                    return -ts.TotalSeconds;
                case ReportLengthEnum.OneWeek:
                    if (dt.DayOfWeek != DayOfWeek.Monday || dt.TimeOfDay.Ticks != 0) 
                    {
                        int days = (int)dt.DayOfWeek - 1;
                        if (days < 0) 
                        {
                            days += 7;
                        }
                        ts = new TimeSpan(days, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                        return -ts.TotalSeconds; 
                    }
                    break;
                case ReportLengthEnum.OneMonth:
                    ts = new TimeSpan(dt.Day - 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                    return -ts.TotalSeconds;
                // The date is first moved to the 1st of its month, then back to the nearest
                // earlier month whose number is divisible by 3, so quarters start in March, June,
                // September and December. For May 10 12:00: 9.5 days back to May 1, then May % 3 =
                // 2 moves back to March 1, a further 61 days, for a total of -70.5 days in
                // seconds.
                case ReportLengthEnum.ThreeMonth:
                    double tSecs = 0;
                    ts = new TimeSpan(dt.Day - 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                    // Subtracting TotalDays removes the time of day as well, so dt lands on the
                    // 1st at midnight before the month arithmetic runs.
                    dt = dt.AddDays(-ts.TotalDays);
                    tSecs = -ts.TotalSeconds;

                    // January gives 1 % 3 = 1 and goes back one month to December 1 of the
                    // previous year. March gives 0 and stays put.
                    if (dt.Month % 3 != 0) 
                    {
                        ts = dt - dt.AddMonths(-(dt.Month % 3));
                        tSecs -= ts.TotalSeconds;
                    }
                    return tSecs;
                case ReportLengthEnum.OneYear:
                    // DayOfYear is 1-based, so January 1 at midnight yields 0 and December 31 at
                    // noon in a non-leap year yields -(364.5 days).
                    ts = new TimeSpan(dt.DayOfYear - 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                    return -ts.TotalSeconds;
            }

            return 0;
        }

        /// <summary>
        /// This routine modifies a date value so that it matches the beginning of a 
        /// set report period (one day, one week, one month, etc.)
        /// </summary>
        /// <param name="dt">input date</param>
        /// <returns>date that matches a report period</returns>
        public double AdjustReportDate(DateTime dt)
        {
            // Same calculation as the static overload, but the period length comes from
            // Results.ReportLength. It returns 0 when Results is null, and reads Results without
            // taking ResultsLock.
            TimeSpan ts = TimeSpan.MinValue;
            if (Results != null)
            {
                switch (Results.ReportLength)
                {
                    case ReportLengthEnum.OneDay:
                        ts = new TimeSpan(0, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                        return -ts.TotalSeconds;
                    case ReportLengthEnum.OneWeek:
                        if (dt.DayOfWeek != DayOfWeek.Monday || dt.TimeOfDay.Ticks != 0)
                        {
                            int days = (int)dt.DayOfWeek - 1;
                            if (days < 0)
                            {
                                days += 7;
                            }
                            ts = new TimeSpan(days, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                            return -ts.TotalSeconds;
                        }
                        break;
                    case ReportLengthEnum.OneMonth:
                        ts = new TimeSpan(dt.Day - 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                        return -ts.TotalSeconds;
                    case ReportLengthEnum.ThreeMonth:
                        double tSecs = 0;
                        ts = new TimeSpan(dt.Day - 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                        dt = dt.AddDays(-ts.TotalDays);
                        tSecs = -ts.TotalSeconds;

                        if (dt.Month % 3 != 0)
                        {
                            ts = dt - dt.AddMonths(-(dt.Month % 3));
                            tSecs -= ts.TotalSeconds;
                        }
                        return tSecs;
                    case ReportLengthEnum.OneYear:
                        ts = new TimeSpan(dt.DayOfYear - 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                        return -ts.TotalSeconds;
                }
            }

            return 0;
        }

        /// <summary>
        /// Resets the per-model state for a new model. Shared lists are cleared only where the
        /// matching Use*AsGlobalData flag is false. Clear empties the existing list objects, so
        /// every holder referencing them sees the change.
        /// </summary>
        public void ClearModelData(bool leaveResults)
        {
            // The field is replaced directly, so VehiclesChangedEvent is not raised during a
            // reset.
            vehicles = new VehicleList();
            activeFaceProfiles = null;
            // Settings are emptied in place, so none of the Settings setter's three events fire.
            settings.ClearAll();
            // Goes through the Layout setter, so in Normal state the fresh layout receives its
            // defaults.
            Layout = new LayoutData();
            TimeMeasures = null;
            SimToSegmentConnections.Clear();
            SimulationModelCreationStatus = null;
            LoadingTransportStatInfo = null;
            resourcePools = null;
            // Must come before the Results assignment below, because the setter ignores
            // assignments while PreserveResultsData is true.
            PreserveResultsData = false;

            if (!UseShiftScheduleAsGlobalData)
            {
            	if (DefinedShiftExceptions != null)
            		DefinedShiftExceptions.Clear();
            	if (DefinedShiftSchedules != null)
            		DefinedShiftSchedules.Clear();
            }
            
            if (!UseRockPropertiesAsGlobalData)
            {
            	if (DefinedRockSubTypes != null)
            		DefinedRockSubTypes.Clear();
            	if (DefinedRockProperties != null)
            		DefinedRockProperties.Clear();
            }
            
            if (!UseOperatorCostsAsGlobalData)
            {
            	if (DefinedOperatorCosts != null)
            		DefinedOperatorCosts.Clear();
            }
            
            if (!leaveResults)
            {
                // Goes through the Results setter, which waits for the writer lock before
                // replacing the results.
                Results = null;
            }
        }

        /// <summary>
        /// Updates the light vehicle disturbance information of this model. Routes or/and vehicle configurations 
        /// can be altered, added or removed.
        /// </summary>
        /// <param name="list">The new list of disturbance configuration settings.</param>
        public void UpdateLightVehicleDisturbanceInfo(List<LightVehicleDisturbanceConfiguration> list)
        {
            // Only the layout of this model is updated. The static DefinedLightVehicleDisturbances
            // list is not touched here.
            if (Layout != null)
            {
                Layout.LightVehicleDisturbancesChanged(list);
            }
        }

        public void UpdateActivityPrecheckInfos(List<ActivityPrecheckInfoList> oldList, List<ActivityPrecheckInfoList> newList)
        {

        }

        /// <summary>
        /// Deep-copies the model part by part with Cloner.Clone into a holder built by the
        /// parameterless constructor, so the copy has a new ModelID. ModelDataState, TimeMeasures,
        /// SimToSegmentConnections and ControllerObjects are not copied. Any exception is printed
        /// and makes the method return null.
        /// </summary>
        public ModelDataHolder Clone(
            bool includeResults, 
            bool includeUserData)
        {
            ModelDataHolder res = null;

            try
            {
                res = new ModelDataHolder();
                // These go through the new holder's setters, but nothing is subscribed to it yet,
                // so no handler runs.
                res.Vehicles = (VehicleList)Cloner.Clone(Vehicles);
                res.Settings = (GeneralSettings)Cloner.Clone(Settings);

                if (resourcePools != null)
                    res.resourcePools = (ResourcePoolDataList)Cloner.Clone(resourcePools);
                if (activeFaceProfiles != null)
                    res.activeFaceProfiles = (FaceProfileList)Cloner.Clone(activeFaceProfiles);
                if (LoadingTransportStatInfo != null)
                    res.LoadingTransportStatInfo = (LoadingTransportStatCollectorInfo)Cloner.Clone(LoadingTransportStatInfo);
                if (AreaAvailabilities != null)
                    res.AreaAvailabilities = (AreaAvailabilityList)Cloner.Clone(AreaAvailabilities);

                // LayoutData.SaveOutputData is a static flag shared by every layout, and it and
                // SaveType are set before the layout clone runs. The layout field is then assigned
                // directly, so the Layout setter's defaults and reference clean-up are skipped for
                // the copy.
                LayoutData.SaveOutputData = false;
                Layout.SaveType = SaveInfo.SaveTypeEnum.All;
                res.layout = Layout.Clone();
                LayoutData.SaveOutputData = false;

                res.RunInEasyMode = RunInEasyMode;
                res.SimulationComments = this.SimulationComments;

                // Needs Results and results to be set. Otherwise the exception is caught below and
                // the whole clone returns null, even though the model part succeeded.
                if (includeResults) 
                {
                    // Switched to true before the results layout is cloned, and left at that value
                    // afterwards.
                    LayoutData.SaveOutputData = true;
                    Results.Layout.SaveType = SaveInfo.SaveTypeEnum.All;
                    res.results = new OutputData();
                    res.results.Layout = results.Layout.Clone();
                    if (Results.LoadingTransportStatInfo != null)
                        res.results.LoadingTransportStatInfo = (LoadingTransportStatCollectorInfo)Cloner.Clone(Results.LoadingTransportStatInfo);

                    // These two values are assigned directly rather than passed through Cloner,
                    // unlike the surrounding members.
                    res.results.LoadingTransportStatPeriods = Results.LoadingTransportStatPeriods;
                    res.results.PeriodStartDates = (List<DateTime>)Cloner.Clone(Results.PeriodStartDates);
                    res.results.ReportLength = Results.ReportLength;
                    res.results.ReportPeriods = Results.ReportPeriods;

                    if (Results.ResourceStatistics != null)
                        res.results.ResourceStatistics = (ResourcePoolDataList)Cloner.Clone(Results.ResourceStatistics);
                    if (Results.SectionStatisticsList != null)
                        res.results.SectionStatisticsList = (ObjectInfoList)Cloner.Clone(Results.SectionStatisticsList);

                    res.results.Settings = (GeneralSettings)Cloner.Clone(Results.Settings);
                    res.results.Vehicles = (VehicleList)Cloner.Clone(Results.Vehicles);
                }

                if (includeUserData) 
                {
                    // Each value is cloned separately. The target dictionary is new and empty, so
                    // Add cannot hit a duplicate key.
                    foreach (KeyValuePair<int, object> it in UserData)
                    {
                        res.UserData.Add(it.Key, Cloner.Clone(it.Value));
                    }
                }

                return res;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }

            return null;
        }


        /// <summary>
        /// Forcefully sets modelID to the one given in this function
        /// </summary>
        /// <param name="modelID"></param>
        public void SetModelID(Guid modelID) 
        {
            // Overrides the ID from the constructor. Clone and ReadModelFromBinaryData always
            // produce a new ID, so this is the way to keep an identity.
            ModelID = modelID;
        }

        /// <summary>
        /// Check if data in vehicle and layout are okay to 
        /// run a simulation. Returns true if correct, else false.
        /// </summary>
        /// <returns></returns>
        public bool Validate(out string error) 
        {
            // Collects messages in error and returns true only when it stays empty. Layout, dates
            // and vehicles are checked first. The concrete vehicle check runs only if those
            // passed, and the activity checks only if everything before them passed, so a later
            // stage never reports while an earlier one has failed.
            error = "";
            string err = "";

            /*
             Verify the layout and see if it seems to be ok. If it is testing the grid, the required 
             stuff might not be valid - i.e. might not exist.
             */
            LayoutData Layout = this.Layout;
            // Passes !TestDevelopmentSequence, so layout verification is relaxed while a
            // development sequence is being tested. A null layout skips this step.
            if (Layout != null && Layout.Verify(!Settings.TestDevelopmentSequence, out err) == false)
                error = error + err + "\n";

            // Dates are compared only when the run is bounded by an end date. This message gets no
            // trailing newline, unlike the others.
            if (Settings.SimStartDate > Settings.SimEndDate && !Settings.SimulateUntilFinished) 
                error = error + "Simulation start date cannot be later than the simulation end date!";
            
            if (vehicles.Verify(Layout, out err) == false) 
                error = error + err;

            if (error == "") 
            {
                // The loop stops at the first concrete vehicle with limited capacity, whether or
                // not a station is found, so one lookup covers every such vehicle. Vehicles with
                // unlimited capacity need no cement station.
                List<MineVehicle> concreteVehicles = vehicles.FindVehicles(MineVehicle.VehicleTypeEnum.Concrete);
                if (concreteVehicles != null)
                {
                    for(int i = 0; i< concreteVehicles.Count; i++)
                    {
                        if (((ConcreteVehicle)concreteVehicles[i]).UnlimitedCapacity == false)
                        {
                            // concrete vehicle exist here - check that cement stations exist
                            if (Layout.FindLocations(LocationEnum.CementStation) == null)
                            {
                                error = error + string.Format("At least 1 concrete vehicle exist that require a cement station to be present." + 
                                    " No such location exist though!\n");
                                break;
                            }
                            break;
                        }
                    }
                }


                if (error == "") 
                {
                    // Should only test outgoing or possible to be a destination/receive location, as other locations are 
                    // of no use to test really.
                    List<LocationData> locs = Layout.GetAllDestinations();
                    List<SectionData> secs = null;
                    ActivityCycle ac = null;
                    ActivityCategoryEnum type = ActivityCategoryEnum.NotApplicable;
                    
                    string tmpErr = null;
                    int errCounter = 0;

                    if (locs != null)
                    {
                        List<ActivityCycle> acList = null;
                        // errCounter caps the work: once 10 failures are counted, no further
                        // locations start. One location's inner loop can still push the count past
                        // 10.
                        for (int i = 0; errCounter < 10 && i < locs.Count; i++)
                        {
                            // Master and slave locations are checked as LoadingTransport work. All
                            // others are checked as processing.
                            type = (ActivityCategoryEnum)((locs[i].LocationSpecificType == LocationEnum.Master ||
                                locs[i].LocationSpecificType == LocationEnum.Slave) ? 
                                    ActivityCategoryEnum.LoadingTransport : ActivityCategoryEnum.Proccessing);

                            acList = locs[i].ActivityCycles;
                            if (acList != null)
                            {
                                for (int j = 0; j < acList.Count; j++)
                                {
                                    if (!CheckActivityCycle4Vehicles(locs[i].Area, type, acList[j], out tmpErr))
                                    {
                                        error = error + tmpErr + string.Format(" At location {0}\n", locs[i].Name);
                                        errCounter++;
                                    }
                                }
                            }
                        }
                    }

                    bool dischargeActivityPresent = false;
                    
                    // While testing a development sequence, the sections' activity cycles are not
                    // checked at all, so dischargeActivityPresent stays false.
                    if (!Settings.TestDevelopmentSequence)
                    {
                        int counter = 0;
                        secs = Layout.FindDevelopmentSections();

                        if (secs != null)
                        {
                            try
                            {
                                Activity act = null;
                                for (int i = 0; errCounter < 10 && i < secs.Count; i++)
                                {
                                    // counter is reset per section so that
                                    // GetNextActivityWithoutRoundInterval walks each cycle from
                                    // its start, once for each of its ac.Count activities.
                                    counter = 0;
                                    ac = secs[i].ActivityCycle;
                                    if (ac != null)
                                    {
                                        for (int j = 0; j < ac.Count; j++)
                                        {
                                            act = ac.GetNextActivityWithoutRoundInterval(ref counter);
                                            // Remembers that some development activity sends rock
                                            // to loading and transport, for the destination check
                                            // at the end.
                                            if (act.Type == ActivityTypeEnum.LoadingTransport)
                                            {
                                                dischargeActivityPresent = true;
                                            }
                                            if (!act.Verify(LoadingTransportModeEnum.None, out tmpErr))
                                            {
                                                error = error + string.Format("At {0}: Activity {1} error;{2}\n",
                                                    secs[i].Name, act.ActivityName, tmpErr);
                                                errCounter++;
                                            }
                                        }

                                        // Vehicle capability is checked for the cycle as a whole
                                        // in this section's area, after the individual activities
                                        // have been verified.
                                        if (!CheckActivityCycle4Vehicles(secs[i].Area, ActivityCategoryEnum.Development, ac, out tmpErr))
                                        {
                                            error = error + tmpErr + string.Format(" At section {0}\n", secs[i].Name);
                                            errCounter++;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // An exception while walking the sections is printed and also
                                // added to error, so validation fails instead of passing silently.
                                System.Console.WriteLine(e.Message);
                                error = error + e.Message + "\n";
                            }
                        }
                    }

                    // An error only when rock would be produced for loading and transport but no
                    // location exists to receive it.
                    if (locs == null || locs.Count == 0)
                    {
                        if (dischargeActivityPresent)
                            error = error + "No location exist that can receive rock from loading&transport. At least one must be placed in the layout!\n";
                    }
                }
            }

            if (error != "")
            {
                return false;

            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Rebuilds a holder from bytes written by SaveModelToBinaryData, reading in the same
        /// order. Shared lists in the globals block are assigned through their static setters, so
        /// their events fire and replace the process-wide definitions before the model itself
        /// loads. If an exception occurs, error gets its message and null is returned, but any
        /// globals already assigned stay assigned.
        /// </summary>
        public static ModelDataHolder ReadModelFromBinaryData(byte[] data, out string error)
        {
            error = "";
            ModelDataHolder obj = new ModelDataHolder();
            BinaryFormatter deserializer = new BinaryFormatter();
            MemoryStream loadStr = null;
                
            bool tempFile = false;
            try
            {
                loadStr = new MemoryStream(data);

                // The version int written by the saver, currently 1, is read here to keep the
                // stream position aligned.
                int ver = (int)deserializer.Deserialize(loadStr);
                bool saveGlobals = (bool)deserializer.Deserialize(loadStr);

                int tmp = (int)deserializer.Deserialize(loadStr);
                // The presence bits decide which global lists and whether ActiveFaceProfiles and
                // UserData follow. They must be read before any of those sections.
                BitVector32 bits = new BitVector32(tmp);

                // The saver sets the bits even when globals are not written, so the same
                // saveGlobals flag must gate reading, or the bits would point at data that is
                // absent.
                if (saveGlobals)
                {
                    if (bits[ActivityCyclesExist])
                        DefinedActivityCycles = (ActivityCycleList)deserializer.Deserialize(loadStr);
                    if (bits[UserDefinedActivitiesExist])
                        UserDefinedActivities = (ActivityCycle)deserializer.Deserialize(loadStr);
                    // Assigning DefinedFaceProfiles after DefinedActivityCycles lets its setter
                    // forward the new profiles into the cycles just loaded. Swapping these reads
                    // would break that, and would also break the stream order.
                    if (bits[FaceProfilesExist])
                        DefinedFaceProfiles = (FaceProfileList)deserializer.Deserialize(loadStr);
                    if (bits[OperatorCostsExist])
                        DefinedOperatorCosts = (OperatorCostList)deserializer.Deserialize(loadStr);
                    if (bits[RockPropertiesExist])
                        DefinedRockProperties = (RockProfileList)deserializer.Deserialize(loadStr);
                    if (bits[RockSubTypesExist])
                        DefinedRockSubTypes = (RockSubTypeList)deserializer.Deserialize(loadStr);
                    if (bits[ShiftSchedulesExist])
                        DefinedShiftSchedules = (ShiftList)deserializer.Deserialize(loadStr);
                    if (bits[ShiftExceptionsExist])
                        DefinedShiftExceptions = (ShiftExceptionsList)deserializer.Deserialize(loadStr);
                    if (bits[VehiclesExist])
                        DefinedVehicles = (VehicleList)deserializer.Deserialize(loadStr);
                    if (bits[MaterialsExist])
                        DefinedMaterials = (MaterialList)deserializer.Deserialize(loadStr);
                    if (bits[LightVehicleDisturbancesExist])
                        DefinedLightVehicleDisturbances = (LightVehicleDisturbanceConfigurationList)deserializer.Deserialize(loadStr);
                }
                    
                    
                // The loop index names the sections in the order the saver wrote them. Indexes 1,
                // 3 and 7 have no case and read nothing, matching the saver, which writes nothing
                // for them.
                for (int i = 0; i < 12; i++)
                {
                    switch (i)
                    {
                        case 0:
                            obj.settings = (GeneralSettings)deserializer.Deserialize(loadStr);
                            break;
                        // The stored list is always consumed when its flag is true, to keep the
                        // stream aligned. It replaces the static list only when rock properties
                        // are per-model. The same pattern is used in cases 9 and 10.
                        case 2:
                            tempFile = (bool)deserializer.Deserialize(loadStr);
                            object storedRockList = tempFile ? deserializer.Deserialize(loadStr) : null;
                            if (tempFile && !UseRockPropertiesAsGlobalData)
                                DefinedRockProperties = (RockProfileList)storedRockList;
                            break;
                        case 4:
                            // Assigned to the field, so VehiclesChangedEvent does not fire for the
                            // loaded vehicles.
                            obj.vehicles = (VehicleList)deserializer.Deserialize(loadStr);
                            break;
                        case 5:
                            LayoutData.SaveOutputData = false;
                            // Goes through the Layout setter on a holder in Normal state, so
                            // defaults are applied and stale profile GUIDs are cleared against the
                            // globals and rock properties read above. SetReferences then runs on
                            // the result.
                            obj.Layout = (LayoutData)deserializer.Deserialize(loadStr);
                            obj.Layout.SetReferences(false, null, null);
                            break;
                        case 6:
                            // This section has no inline flag in the stream. Its presence comes
                            // only from the ActiveFaceProfilesExist bit.
                            if (bits[ActiveFaceProfilesExist])
                                obj.ActiveFaceProfiles = (FaceProfileList)deserializer.Deserialize(loadStr);
                            break;
                        // Two flag-plus-value pairs in a row. ResourcePools is assigned through
                        // its setter, so its change event fires.
                        case 8:
                            tempFile = (bool)deserializer.Deserialize(loadStr);
                            if (tempFile)
                                obj.ResourcePools = (ResourcePoolDataList)deserializer.Deserialize(loadStr);
                            tempFile = (bool)deserializer.Deserialize(loadStr);
                            if (tempFile)
                                obj.LoadingTransportStatInfo = (LoadingTransportStatCollectorInfo)deserializer.Deserialize(loadStr);
                            break;
                        case 9:
                            tempFile = (bool)deserializer.Deserialize(loadStr);
                            object storedCostList = tempFile ? deserializer.Deserialize(loadStr) : null;
                            if (tempFile && !UseOperatorCostsAsGlobalData)
                                DefinedOperatorCosts = (OperatorCostList)storedCostList;
                            break;
                        case 10:
                            tempFile = (bool)deserializer.Deserialize(loadStr);
                            object storedShiftList = tempFile ? deserializer.Deserialize(loadStr) : null;
                            if (tempFile && !UseShiftScheduleAsGlobalData)
                                DefinedShiftSchedules = (ShiftList)storedShiftList;
                            break;
                        case 11:
                            // Reads a count and then that many key and value pairs. Pairs with key
                            // -1 are placeholders the saver wrote for entries it would not store,
                            // and they are skipped.
                            if (bits[UserDataExist])
                            {
                                int value = (int)deserializer.Deserialize(loadStr);
                                object obValue = null;
                                int key;
                                for (int j = 0; j < value; j++)
                                {
                                    key = (int)deserializer.Deserialize(loadStr);
                                    obValue = deserializer.Deserialize(loadStr);
                                    if (key != -1)
                                        obj.UserData.Add(key, obValue);
                                }
                            }
                            break;
                    }
                }
            }
            catch(Exception e)
            {
                if (loadStr != null && loadStr.CanRead)
                {
                    loadStr.Close();
                }
                error = e.Message;
            }
            finally
            {
                if (loadStr != null)
                    loadStr.Close(); 
            }

            if (error == "")
            {
                return obj;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Each mask doubles the previous one: 1, 2, 4 and so on up to ActiveFaceProfilesExist =
        /// 4096, thirteen bits in all. Static initializers run in textual order, and the values are
        /// stored in files, so new masks must be appended at the end and existing ones never
        /// reordered.
        /// </summary>
        static readonly int ActivityCyclesExist = BitVector32.CreateMask();
        static readonly int UserDefinedActivitiesExist = BitVector32.CreateMask(ActivityCyclesExist);
        static readonly int FaceProfilesExist = BitVector32.CreateMask(UserDefinedActivitiesExist);
        static readonly int OperatorCostsExist = BitVector32.CreateMask(FaceProfilesExist);
        static readonly int RockPropertiesExist = BitVector32.CreateMask(OperatorCostsExist);
        static readonly int RockSubTypesExist = BitVector32.CreateMask(RockPropertiesExist);
        static readonly int ShiftSchedulesExist = BitVector32.CreateMask(RockSubTypesExist);
        static readonly int ShiftExceptionsExist = BitVector32.CreateMask(ShiftSchedulesExist);
        static readonly int VehiclesExist = BitVector32.CreateMask(ShiftExceptionsExist);
        static readonly int MaterialsExist = BitVector32.CreateMask(VehiclesExist);
        static readonly int LightVehicleDisturbancesExist = BitVector32.CreateMask(MaterialsExist);
        static readonly int UserDataExist = BitVector32.CreateMask(LightVehicleDisturbancesExist);
        static readonly int ActiveFaceProfilesExist = BitVector32.CreateMask(UserDataExist);
        
        /// <summary>
        /// Writes the version, saveGlobals, the presence bits, the optional globals and then
        /// sections 0 to 11. The reader consumes them in exactly this order. On an exception, error
        /// gets its message and null is returned.
        /// </summary>
        public static byte[] SaveModelToBinaryData(ModelDataHolder modelData, bool saveGlobals, out string error)
        {
            error = "";
            byte[] result = null;
            BinaryFormatter ser = new BinaryFormatter();
            MemoryStream saveStr = new MemoryStream();

            try
            {
                ser.Serialize(saveStr, 1); // version
                ser.Serialize(saveStr, saveGlobals);

                BitVector32 bits = new BitVector32();
                // All flags are computed from the current values whether or not saveGlobals is
                // set. The reader only looks at the global flags when saveGlobals was true, so
                // they are harmless otherwise.
                bits[ActivityCyclesExist] = DefinedActivityCycles != null;
                bits[UserDefinedActivitiesExist] = UserDefinedActivities != null;
                bits[FaceProfilesExist] = DefinedFaceProfiles != null;
                bits[OperatorCostsExist] = DefinedOperatorCosts != null;
                bits[RockPropertiesExist] = DefinedRockProperties != null;
                bits[RockSubTypesExist] = DefinedRockSubTypes != null;
                bits[ShiftSchedulesExist] = DefinedShiftSchedules != null;
                bits[ShiftExceptionsExist] = DefinedShiftExceptions != null;
                bits[VehiclesExist] = DefinedVehicles != null;
                bits[MaterialsExist] = definedMaterials != null;
                bits[LightVehicleDisturbancesExist] = DefinedLightVehicleDisturbances != null;
                bits[UserDataExist] = modelData.UserData != null && modelData.UserData.Count > 0;
                bits[ActiveFaceProfilesExist] = modelData.ActiveFaceProfiles != null;

                ser.Serialize(saveStr, bits.Data);

                // Global lists are written only when non-null, in the same order as the bits. The
                // reader uses the bits to know which lists follow.
                if (saveGlobals)
                {
                    if (DefinedActivityCycles != null)
                        ser.Serialize(saveStr, DefinedActivityCycles);
                    if (UserDefinedActivities != null)
                        ser.Serialize(saveStr, UserDefinedActivities);
                    if (DefinedFaceProfiles != null)
                        ser.Serialize(saveStr, DefinedFaceProfiles);
                    if (DefinedOperatorCosts != null)
                        ser.Serialize(saveStr, DefinedOperatorCosts);
                    if (DefinedRockProperties != null)
                        ser.Serialize(saveStr, DefinedRockProperties);
                    if (DefinedRockSubTypes != null)
                        ser.Serialize(saveStr, DefinedRockSubTypes);
                    if (DefinedShiftSchedules != null)
                        ser.Serialize(saveStr, DefinedShiftSchedules);
                    if (DefinedShiftExceptions != null)
                        ser.Serialize(saveStr, DefinedShiftExceptions);
                    if (DefinedVehicles != null)
                        ser.Serialize(saveStr, DefinedVehicles);
                    if (definedMaterials != null)
                        ser.Serialize(saveStr, DefinedMaterials);
                    if (DefinedLightVehicleDisturbances != null)
                        ser.Serialize(saveStr, DefinedLightVehicleDisturbances);
                }

                for (int i = 0; i < 12; i++)
                {
                    switch (i)
                    {
                        case 0:
                            ser.Serialize(saveStr, modelData.settings);
                            break;
                        // Writes a true flag and the list only for per-model rock properties that
                        // have entries. Global or empty lists get a false flag, and the reader
                        // then keeps its current static list.
                        case 2: // rock types

                            if (!UseRockPropertiesAsGlobalData)
                            {
                                if (DefinedRockProperties != null && DefinedRockProperties.Count > 0)
                                {
                                    ser.Serialize(saveStr, true);
                                    ser.Serialize(saveStr, DefinedRockProperties);
                                }
                                else
                                {
                                    ser.Serialize(saveStr, false);
                                }
                            }
                            else
                            {
                                ser.Serialize(saveStr, false);
                            }
                            break;
                        case 4:
                            ser.Serialize(saveStr, modelData.Vehicles);
                            break;
                        case 5:
                            LayoutData.SaveOutputData = false;
                            // ResetBeforeSave is called on the live layout, so saving changes the
                            // in-memory model before it is serialized. The static SaveOutputData
                            // flag is set to false first.
                            modelData.Layout.ResetBeforeSave();
                            ser.Serialize(saveStr, modelData.Layout);
                            break;
                        case 6:
                            // No flag is written for this section, and the reader relies on the
                            // ActiveFaceProfilesExist bit computed above, so the two conditions
                            // must match.
                            if (modelData.ActiveFaceProfiles != null)
                                ser.Serialize(saveStr, modelData.ActiveFaceProfiles);
                            break;
                        case 8: // pool
                            // A bool marker precedes each optional object so the reader knows
                            // whether a value follows.
                            ser.Serialize(saveStr, !(modelData.ResourcePools == null));
                            if (modelData.ResourcePools != null)
                                ser.Serialize(saveStr, modelData.ResourcePools);
                            ser.Serialize(saveStr, !(modelData.LoadingTransportStatInfo == null));
                            if (modelData.LoadingTransportStatInfo != null)
                                ser.Serialize(saveStr, modelData.LoadingTransportStatInfo);
                            break;
                        case 9:
                            if (!UseOperatorCostsAsGlobalData)
                            {
                                if (DefinedOperatorCosts != null && DefinedOperatorCosts.Count > 0)
                                {
                                    ser.Serialize(saveStr, true);
                                    ser.Serialize(saveStr, DefinedOperatorCosts);
                                }
                                else
                                {
                                    ser.Serialize(saveStr, false);
                                }
                            }
                            else
                            {
                                ser.Serialize(saveStr, false);
                            }
                            break;
                        case 10:
                            if (!UseShiftScheduleAsGlobalData)
                            {
                                if (DefinedShiftSchedules != null && DefinedShiftSchedules.Count > 0)
                                {
                                    ser.Serialize(saveStr, true);
                                    ser.Serialize(saveStr, DefinedShiftSchedules);
                                }
                                else
                                {
                                    ser.Serialize(saveStr, false);
                                }
                            }
                            else
                            {
                                ser.Serialize(saveStr, false);
                            }
                            break;
                        // The count covers every entry, so placeholders are needed to keep the
                        // pair count right. View-settings keys and byte[] values are written as
                        // the pair -1, -1, which the reader drops. For example, {1: 42, 100: view,
                        // 3: byte[]} writes 3 then (1, 42), (-1, -1), (-1, -1), and loads back as
                        // {1: 42}.
                        case 11: // arbitrary data
                            if (bits[UserDataExist])
                            {
                                ser.Serialize(saveStr, modelData.UserData.Count);

                                UserDataTypeEnum userDataType;
                                foreach (KeyValuePair<int, object> kvp in modelData.UserData)
                                {
                                    userDataType = (UserDataTypeEnum)kvp.Key;
                                    switch (userDataType)
                                    {
                                        case UserDataTypeEnum.ViewSettingsFor3D:
                                        case UserDataTypeEnum.ViewSettingsForAnimation:
                                            ser.Serialize(saveStr, -1);
                                            ser.Serialize(saveStr, -1);
                                            break;
                                        default:
                                            if (kvp.Value is byte[])
                                            {
                                                ser.Serialize(saveStr, -1);
                                                ser.Serialize(saveStr, -1);
                                            }
                                            else
                                            {
                                                ser.Serialize(saveStr, kvp.Key);
                                                ser.Serialize(saveStr, kvp.Value);
                                            }
                                            break;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                if (saveStr != null && saveStr.CanRead)
                {
                    saveStr.Close();
                }
                error = e.Message;
            }

            if (error != "")
            {
                saveStr.Close();
                return null;
            }
            
                // Position is the number of bytes written. GetBuffer returns the whole internal
                // buffer, which can be larger, so only the first size bytes are copied. For
                // example, 300 bytes written into 512 bytes of capacity give a 300-byte result.
                long size = saveStr.Position;
                
                byte[] temp = saveStr.GetBuffer();

                saveStr.Close();

                result = new byte[size];
                Array.Copy(temp, result, size);

                return result;
            
        }

        /// <summary>
        /// Saves simulated results for the given period in a data object.
        /// </summary>
        /// <param name="period">The period that shall be saved, same as period index value.</param>
        /// <returns>A byte array containing needed data to restore state, that can be saved to storage.</returns>
        public byte[] SavePeriodicData(int period)
        {
            // Returns null when there are no results. Otherwise the result starts with the
            // serialized SimEndDate and is followed by up to four blocks, for segments, locations,
            // vehicles and layout. Each block is an int tag, an int payload length and the
            // payload, and a block is left out when it has no data. On an exception the error is
            // logged and the bytes assembled so far are returned.
            byte[] res = null;
            if (Results != null)
            {
                BinaryFormatter ser = new BinaryFormatter();
                MemoryStream str = null;
                MemoryStream str2 = null;

                byte[] periodData;
                byte[] tempDat1 = null;
                byte[] tempDat2 = null;

                int i;
                int mark;
                long size, start;
                long previousResLength = 0;

                str = new MemoryStream();
                ser.Serialize(str, Results.Settings.SimEndDate);
                periodData = str.GetBuffer();
                size = str.Position;
                str.Close();

                res = new byte[size];
                Array.Copy(periodData, 0, res, 0, size);

                bool success = false;

                try
                {
                    double periodStartSecs = 0;
                    double periodEndSecs = 0;
                    // Period bounds are seconds from the simulation start. The end is the next
                    // period's start, or SimEndDate for the last period. For example, with starts
                    // [Jan 1, Feb 1] in a run from Jan 1 to Mar 15 of a non-leap year, period 1
                    // spans 2678400 to 6307200 seconds.
                    periodStartSecs = (Results.PeriodStartDates[period] - Results.Settings.SimStartDate).TotalSeconds;
                    if (Results.PeriodStartDates.Count > period + 1)
                    {
                        periodEndSecs = (Results.PeriodStartDates[period + 1] - Results.Settings.SimStartDate).TotalSeconds;
                    }
                    else
                    {
                        periodEndSecs = (Results.Settings.SimEndDate - Results.Settings.SimStartDate).TotalSeconds;
                    }

                    List<SectionData> lisc = Results.Layout.FindDevelopmentSubSections();

                    tempDat1 = new byte[0];

                    if (lisc != null)
                    {
                        SectionData sec = null;
                        bool isMainSecton = true;
                        for (i = 0; i < lisc.Count; i++)
                        {
                            isMainSecton = true;

                            sec = lisc[i];
                            // A name whose last character is ')' and whose third-from-last
                            // character is '(' marks a sub-section, for example "A(1)".
                            // "Drift(12)" does not match, because its third-from-last character is
                            // '1', so it counts as a main section.
                            if (sec.Name.LastIndexOf(')') == sec.Name.Length - 1 &&
                                sec.Name.Length > 2 &&
                                sec.Name[sec.Name.Length - 3] == '(')
                            {
                                isMainSecton = false;
                            }

                            success = false;
                            periodData = sec.SavePeriodicData(period, periodStartSecs, periodEndSecs);
                            if (periodData != null)
                            {
                                success = true;
                            }
                            if (success)
                            {
                                str = new MemoryStream();
                                if (isMainSecton)
                                {
                                    // Main sections are stored by ID. LoadPeriodicData resolves
                                    // non-negative values with FindSubSection(int).
                                    ser.Serialize(str, sec.ID);
                                }
                                else
                                {
                                    // -i-1 is negative even for i = 0, which tells the loader that
                                    // an OriginalName follows and that the lookup is by name. The
                                    // index itself is not used to find the section.
                                    ser.Serialize(str, -i - 1);
                                    ser.Serialize(str, sec.OriginalName);
                                }
                                // Each entry is an ID header, a payload length and the payload
                                // bytes, so the loader can skip exactly past each entry.
                                ser.Serialize(str, periodData.Length);
                                tempDat2 = str.GetBuffer();
                                size = str.Position;
                                str.Close();

                                mark = tempDat1.Length;
                                // Grows the accumulated buffer by header plus payload, then copies
                                // the header bytes from the stream buffer and the payload after
                                // them.
                                Array.Resize<byte>(ref tempDat1, (int)(tempDat1.Length + size + periodData.Length));
                                Buffer.BlockCopy(tempDat2, 0, tempDat1, mark, (int)size);
                                mark += (int)size;
                                Buffer.BlockCopy(periodData, 0, tempDat1, mark, periodData.Length);
                                mark += periodData.Length;
                            }
                        }
                    }

                    if (tempDat1.Length > 0)
                    {
                        str = new MemoryStream();
                        ser.Serialize(str, (int)DataTypeEnum.SegmentStatistics);
                        ser.Serialize(str, tempDat1.Length);
                        start = str.Position;
                        previousResLength = 0;
                        // res already holds the SimEndDate prefix at this point, so the else
                        // branch appends. The null branch would start a fresh array.
                        if (res == null)
                        {
                            res = new byte[tempDat1.Length + start];
                        }
                        else
                        {
                            previousResLength = res.Length;
                            Array.Resize<byte>(ref res, (int)(tempDat1.Length + start + previousResLength));
                        }

                        tempDat2 = str.GetBuffer();
                        // The block header goes at the old end of res and the payload right after
                        // it. For example, with a 60-byte res, a 20-byte header and a 500-byte
                        // payload, the header fills bytes 60 to 79 and the payload starts at 80.
                        Array.Copy(tempDat2, 0, res, previousResLength, str.Position);
                        str.Close();
                        Array.Copy(tempDat1, 0, res, start + previousResLength, tempDat1.Length);
                    }

                    tempDat1 = new byte[0];

                    // Locations use the same entry layout as segments, but always by ID with no
                    // name fallback.
                    List<LocationData> lisl = Results.Layout.GetLocations();
                    LocationData lc = null;

                    if (lisl != null)
                    {
                        for (i = 0; i < lisl.Count; i++)
                        {
                            success = false;
                            lc = lisl[i];
                            periodData = lc.SavePeriodicData(period, periodStartSecs, periodEndSecs);
                            if (periodData != null)
                            {
                                success = true;
                            }
                            if (success)
                            {
                                str = new MemoryStream();
                                ser.Serialize(str, lc.ID);
                                ser.Serialize(str, periodData.Length);
                                tempDat2 = str.GetBuffer();
                                size = str.Position;
                                str.Close();

                                mark = tempDat1.Length;
                                Array.Resize<byte>(ref tempDat1, (int)(tempDat1.Length + size + periodData.Length));
                                Buffer.BlockCopy(tempDat2, 0, tempDat1, mark, (int)size);
                                mark += (int)size;
                                Buffer.BlockCopy(periodData, 0, tempDat1, mark, periodData.Length);
                                mark += periodData.Length;
                            }
                        }
                    }
                    if (tempDat1.Length > 0)
                    {
                        str = new MemoryStream();
                        ser.Serialize(str, (int)DataTypeEnum.LocationStatistics);
                        ser.Serialize(str, tempDat1.Length);
                        start = str.Position;
                        previousResLength = 0;
                        if (res == null)
                        {
                            res = new byte[tempDat1.Length + start];
                        }
                        else
                        {
                            previousResLength = res.Length;
                            Array.Resize<byte>(ref res, (int)(tempDat1.Length + start + previousResLength));
                        }

                        tempDat2 = str.GetBuffer();



                        Array.Copy(tempDat2, 0, res, previousResLength, str.Position);
                        str.Close();
                        start += previousResLength;
                        Array.Copy(tempDat1, 0, res, start, tempDat1.Length);
                    }
                    tempDat1 = new byte[0];

                    MineVehicle vh = null;

                    //Also saves data for the different vehicle types
                    if (Results.Vehicles != null)
                    {
                        // Vehicles store their own period data. Their SavePeriodicData takes only
                        // the period index, not the time bounds.
                        for (i = 0; i < Results.Vehicles.Count; i++)
                        {
                            success = false;
                            vh = Results.Vehicles[i];
                            periodData = vh.SavePeriodicData(period);
                            if (periodData != null)
                            {
                                success = true;
                            }
                            if (success)
                            {
                                str = new MemoryStream();
                                ser.Serialize(str, vh.ID);
                                ser.Serialize(str, periodData.Length);
                                tempDat2 = str.GetBuffer();
                                size = str.Position;
                                str.Close();

                                mark = tempDat1.Length;
                                Array.Resize<byte>(ref tempDat1, (int)(tempDat1.Length + size + periodData.Length));
                                Buffer.BlockCopy(tempDat2, 0, tempDat1, (int)mark, (int)size);
                                mark += (int)size;
                                Buffer.BlockCopy(periodData, 0, tempDat1, mark, periodData.Length);
                                mark += periodData.Length;
                            }
                        }
                    }
                    if (tempDat1.Length > 0)
                    {
                        str = new MemoryStream();
                        ser.Serialize(str, (int)DataTypeEnum.VehicleStatistics);
                        ser.Serialize(str, tempDat1.Length);
                        start = str.Position;
                        previousResLength = 0;
                        if (res == null)
                        {
                            res = new byte[tempDat1.Length + start];
                        }
                        else
                        {
                            previousResLength = res.Length;
                            Array.Resize<byte>(ref res, (int)(tempDat1.Length + start + previousResLength));
                        }

                        tempDat2 = str.GetBuffer();
                        Array.Copy(tempDat2, 0, res, previousResLength, str.Position);
                        str.Close();
                        start += previousResLength;
                        Array.Copy(tempDat1, 0, res, start, tempDat1.Length);
                    }

                    // When Results.Layout is null, tempDat1 stays the empty array set above, and
                    // no layout block is written.
                    if (Results.Layout != null)
                    {
                        tempDat1 = new byte[0];
                        success = false;
                        periodData = Results.Layout.SavePeriodicData(period, periodStartSecs, periodEndSecs);
                        if (periodData != null)
                        {
                            success = true;
                        }
                        tempDat1 = periodData;
                    }
                    if (tempDat1.Length > 0)
                    {
                        str = new MemoryStream();
                        // The layout block is not split into entries. Its whole payload goes to
                        // Layout.LoadPeriodicData on load.
                        ser.Serialize(str, (int)DataTypeEnum.LayoutData);
                        ser.Serialize(str, tempDat1.Length);
                        start = str.Position;
                        previousResLength = 0;
                        if (res == null)
                        {
                            res = new byte[tempDat1.Length + start];
                        }
                        else
                        {
                            previousResLength = res.Length;
                            Array.Resize<byte>(ref res, (int)(tempDat1.Length + start + previousResLength));
                        }

                        tempDat2 = str.GetBuffer();
                        Array.Copy(tempDat2, 0, res, previousResLength, str.Position);
                        str.Close();
                        start += previousResLength;
                        Array.Copy(tempDat1, 0, res, start, tempDat1.Length);
                    }
                }
                catch (Exception e)
                {
                    // The stack trace is logged too. The partially built res is still returned
                    // below.
                    Logger.ErrorFormat("Error when saving periodic data. Error:{0}. Stack trace:{1}", e.Message, e.StackTrace);
                }
                finally
                {
                    if (str != null && str.CanWrite)
                    {
                        str.Close();
                    }
                    if (str2 != null && str2.CanWrite)
                    {
                        str2.Close();
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Loads simulated results for the given period.
        /// </summary>
        /// <param name="period">The period that shall be saved, same as period index value.</param>
        /// <param name="data">A byte array containing needed results that has been saved to storage.</param>
        public void LoadPeriodicData(int period, byte[] data)
        {
            // Reverses SavePeriodicData into Results for the given period, holding the results
            // writer lock for the whole operation and recalculating costs and statistics
            // afterwards. It does nothing when Results is null. A missing segment, location or
            // vehicle throws, which stops processing of the remaining blocks, and that error is
            // only logged.
            BinaryFormatter deserializer = new BinaryFormatter();
            MemoryStream loadStr = null;
            MemoryStream loadStr2 = null;
            DataTypeEnum dtp;
            int count = 0;
            byte[] segmentDat = null;

            if (Results != null)
            {
                // Retries in 300 ms attempts until the writer lock is granted. The matching
                // release comes after both try blocks below.
                while (!LockResultsForWriting(300))
                {
                    Logger.InfoFormat("Writer lock for results could not be set due to timeout. Will try again.");
                }
                try
                {
                    loadStr = new MemoryStream(data);

                    Results.Settings.SimEndDate = (DateTime)deserializer.Deserialize(loadStr);
                    Results.Settings.SimEndDate = Results.Settings.SimEndDate;
                    int tmp2 = 0;
                    byte[] tmp3 = null;
                    SectionData sec = null;
                    MineVehicle vh = null;
                    // Each pass reads one tagged block: the DataTypeEnum tag, the payload length,
                    // then the payload.
                    while (loadStr.Position < loadStr.Length)
                    {
                        dtp = (DataTypeEnum)(int)deserializer.Deserialize(loadStr);
                        count = (int)deserializer.Deserialize(loadStr);

                        segmentDat = new byte[count];
                        // loadStr reads directly from data, so its Position is also an offset into
                        // data. The payload is copied out and the stream is moved past it by hand,
                        // because it is raw bytes rather than a serialized object.
                        Array.Copy(data, loadStr.Position, segmentDat, 0, count);
                        loadStr.Position += count;

                        sec = null;
                        vh = null;
                        switch (dtp)
                        {
                            case DataTypeEnum.SegmentStatistics:
                                loadStr2 = new MemoryStream(segmentDat);
                                while (loadStr2.Position < loadStr2.Length)
                                {
                                    tmp2 = (int)deserializer.Deserialize(loadStr2);
                                    // Non-negative values are section IDs. Negative values were
                                    // written for sub-sections and are followed by the
                                    // OriginalName used for the lookup.
                                    if (tmp2 >= 0)
                                    {
                                        sec = Results.Layout.FindSubSection(tmp2);
                                    }
                                    else
                                    {
                                        string secOrigName = (string)deserializer.Deserialize(loadStr2);
                                        sec = Results.Layout.FindSubSection(secOrigName);
                                    }
                                    if (sec == null)
                                    {
                                        throw(new Exception(string.Format("Could not find any segment with ID {0}!", tmp2)));
                                    }
                                    count = (int)deserializer.Deserialize(loadStr2);
                                    tmp3 = new byte[count];
                                    // Position is the offset of the entry's payload inside
                                    // segmentDat. It is advanced manually after the copy to reach
                                    // the next entry header.
                                    Buffer.BlockCopy(segmentDat, (int)loadStr2.Position, tmp3, 0, tmp3.Length);
                                    sec.LoadPeriodicData(period, tmp3);
                                    loadStr2.Position += tmp3.Length;
                                }
                                break;
                            case DataTypeEnum.LocationStatistics:
                                loadStr2 = new MemoryStream(segmentDat);
                                LocationData loc = null;
                                while (loadStr2.Position < loadStr2.Length)
                                {
                                    tmp2 = (int)deserializer.Deserialize(loadStr2);
                                    loc = Results.Layout.FindLocation(tmp2);
                                    if (loc == null)
                                    {
                                        throw(new Exception(string.Format("Could not find any location with ID {0}!", tmp2)));
                                    }
                                    count = (int)deserializer.Deserialize(loadStr2);
                                    tmp3 = new byte[count];
                                    Buffer.BlockCopy(segmentDat, (int)loadStr2.Position, tmp3, 0, tmp3.Length);
                                    loc.LoadPeriodicData(period, tmp3);
                                    loadStr2.Position += tmp3.Length;
                                }
                                break;
                            case DataTypeEnum.VehicleStatistics:
                                loadStr2 = new MemoryStream(segmentDat);
                                while (loadStr2.Position < loadStr2.Length)
                                {
                                    tmp2 = (int)deserializer.Deserialize(loadStr2);
                                    vh = Results.Vehicles.FindVehicle(tmp2);
                                    if (vh == null)
                                    {
                                        throw(new Exception(string.Format("Could not find any vehicle with ID {0}!", tmp2)));
                                    }
                                    count = (int)deserializer.Deserialize(loadStr2);
                                    tmp3 = new byte[count];
                                    Buffer.BlockCopy(segmentDat, (int)loadStr2.Position, tmp3, 0, tmp3.Length);
                                    vh.LoadPeriodicData(period, tmp3);
                                    loadStr2.Position += tmp3.Length;
                                }
                                break;
                            case DataTypeEnum.LayoutData:
                                Results.Layout.LoadPeriodicData(period, segmentDat);
                                loadStr2.Position += segmentDat.Length;
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.ErrorFormat("Error when loading periodic data. Error:{0}", e.Message);
                }
                finally
                {
                    if (loadStr != null && loadStr.CanRead)
                    {
                        loadStr.Close();
                    }
                    if (loadStr2 != null && loadStr2.CanRead)
                    {
                        loadStr2.Close();
                    }
                }

                // Runs after the periodic data is loaded, still under the writer lock. Costs use
                // the shared operator cost, shift schedule and shift exception lists. A failure
                // here is printed but does not stop the lock from being released.
                try
                {
                    SimulationResultsInfo resInfo = new SimulationResultsInfo(Results.Settings.SimStartDate,
                        Results.Settings.SimEndDate,
                        Results.Settings.UseEasyShiftScheduling, Results.ReportLength, Results.Vehicles.ShiftsPerWeek,
                        Results.Vehicles.HoursPerShift, Results.Vehicles.GeneralAvailability);
                    Results.Vehicles.CalculateOutputCosts(Results.Settings.SimStartDate, Results.Settings.SimEndDate, GetSimulatedYears(),
                        resInfo, DefinedOperatorCosts, DefinedShiftSchedules, DefinedShiftExceptions);
                    Results.Vehicles.CalculateStatistics();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }

                ResultsLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Creates the list on first use. ClearModelData resets it to null.
        /// </summary>
        public void AddMeasureTime(byte timeType, double time)
        {
            if (TimeMeasures == null)
                TimeMeasures = new List<TimeMeasureInfo>();
            TimeMeasures.Add(new TimeMeasureInfo(timeType, time));
        }

        public void TriggerAfterUnitChangedEvent()
        {
            if (AfterUnitSystemChangedEvent != null)
                AfterUnitSystemChangedEvent();
        }


        public void TriggerCurrencyChangedEvent()
        {
            if (CurrencyChangedEvent != null)
                CurrencyChangedEvent();
        }


        /// <summary>
        /// Passes the current Settings value, so change the setting first and then call this.
        /// </summary>
        public void TriggerShiftScheduleModeEvent()
        {
            if (ShiftScheduleModeEvent != null)
                ShiftScheduleModeEvent(Settings.UseEasyShiftScheduling);
        }

        public void TriggerAvailabilityModeEvent()
        {
            if (AvailabilityModeEvent != null)
                AvailabilityModeEvent(Settings.UseEasyAvailability);
        }

        public void TriggerWorkTimeDistributionModeEvent()
        {
            if (WorkTimeTypeChangedEvent != null)
                WorkTimeTypeChangedEvent(settings.WorkTimeDistributionType);
        }

        /// <summary>
        /// Fills in for DefinedShiftSchedules, whose setter raises no event. It passes the current
        /// static list, which may be null.
        /// </summary>
        public static void TriggerShiftScheduleListChangedEvent()
        {
            if (ShiftScheduleListChangedEvent != null)
                ShiftScheduleListChangedEvent(DefinedShiftSchedules);
        }

        public static void TriggerRockPropertiesListChangedEvent()
        {
            if (RockProfileListChangedEvent != null)
                RockProfileListChangedEvent(DefinedRockProperties);
        }

        /// <summary>
        /// Calculates the number of years being simulted.
        /// If the startdate is 1/1/2000 and the enddate is 30/6/2003, the result is 3.5 years, etc.
        /// </summary>
        /// <returns></returns>
        public double GetSimulatedYears()
        {
            // Counts whole 12-month steps from the start and adds the rest as a fraction of a
            // year. The year length is 366 if a 29-day month falls within the remaining span, and
            // 365 otherwise. For 1/1/2000 to 30/6/2003: 3 whole years, then 180 days remain from
            // 1/1/2003. There is no 29-day month before June in 2003, so the result is 3 + 180/365
            // ≈ 3.49. Returns 0 without results.
            if (Results == null)
                return 0;

            DateTime curDate = Results.Settings.SimStartDate;
            double years = 0;

            while (curDate.AddMonths(12) <= Results.Settings.SimEndDate)
            {
                curDate = curDate.AddMonths(12);
                years += 1;
            }

            TimeSpan difference = Results.Settings.SimEndDate - curDate;
            if (difference.TotalDays > 0)
            {
                System.Globalization.GregorianCalendar cal = new System.Globalization.GregorianCalendar(System.Globalization.GregorianCalendarTypes.USEnglish);
                int daysInFullYear = 0;
                int daysInMonth = 0;

                daysInMonth = cal.GetDaysInMonth(curDate.Year, curDate.Month);
                // A month with 29 days can only be a leap February, and any day in it is at most
                // 29, so the remaining span includes a leap day. Otherwise curDate moves to the
                // 1st of the next month before the month-by-month scan.
                if (daysInMonth == 29 && curDate.Day <= 29)
                    daysInFullYear = 366;
                else
                    curDate = curDate.AddDays(cal.GetDaysInMonth(curDate.Year, curDate.Month) - curDate.Day + 1);

                if (daysInFullYear == 0)
                {
                    while (daysInFullYear == 0 && curDate < Results.Settings.SimEndDate)
                    {
                        daysInMonth = cal.GetDaysInMonth(curDate.Year, curDate.Month);
                        // A leap February counts only when it is not the end date's month,
                        // compared by month number. Other months advance curDate one month at a
                        // time until it reaches the end date.
                        if (daysInMonth == 29 && Results.Settings.SimEndDate.Month != curDate.Month)
                            daysInFullYear = 366;
                        else
                            curDate = curDate.AddMonths(1);
                    }
                }

                if (daysInFullYear == 0)
                    daysInFullYear = 365;

                years += difference.TotalDays / daysInFullYear;
            }

            return years;
        }


        /// <summary>
        /// Try to acquire a reader lock for the outputdata (Results) member variable.
        /// This must be acquired before using called the Results variable. Can't use
        /// getter methods in C# properties...
        /// </summary>
        /// <returns>true if successful, false if timed out trying</returns>
        public bool LockResultsForReading()
        {
            // The timeout is fixed at 100 ms. ReaderWriterLock signals a timeout with
            // ApplicationException, which is turned into a false return.
            try
            {
                ResultsLock.AcquireReaderLock(100);
            }
            catch (ApplicationException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Releases the lock for reading.
        /// </summary>
        public void ReleaseResultsLockForReading()
        {
            // Call this only after LockResultsForReading returned true. Releasing a reader lock
            // that this thread does not hold makes ReaderWriterLock throw.
            ResultsLock.ReleaseReaderLock();
        }

        /// <summary>
        /// Try to acquire a writer lock for the outputdata (Results) member variable.
        /// This must be acquired before using called the Results variable. Can't use
        /// getter methods in C# properties...
        /// </summary>
        /// <returns>true if successful, false if timedout trying.</returns>
        public bool LockResultsForWriting(int timeOutMilliseconds)
        {
            try
            {
                // On timeout ReaderWriterLock throws ApplicationException, which becomes false
                // here, so callers such as LoadPeriodicData can retry in a loop.
                ResultsLock.AcquireWriterLock(timeOutMilliseconds);
            }
            catch (ApplicationException)
            {
                return false;
            }
            return true;
        }

        public void ReleaseResultsLockForWriting()
        {
            // Pairs with a successful LockResultsForWriting on the same thread.
            ResultsLock.ReleaseWriterLock();
        }

        public bool GetVisibility(SectionData sec)
        {
            // sec must not be null, since its property is read directly.
            return sec.VisibleByUser;
        }

        public void TriggerVehicleAddedEvent(MineVehicle veh)
        {
            if (VehicleAddedEvent != null)
                VehicleAddedEvent(veh);
        }


        public void TriggerVehicleRemovedEvent(MineVehicle veh)
        {
            if (VehicleRemovedEvent != null)
                VehicleRemovedEvent(veh);
        }


        public void TriggerVehicleChangedNameEvent(MineVehicle veh, string newName)
        {
            if (VehicleChangedNameEvent != null)
                VehicleChangedNameEvent(veh, newName);
        }

        /// <summary>
        /// Runs the same kind of activity checks as Validate, but does nothing in easy mode. It
        /// takes destinations from PossibleDestinationsAfterSimulationRun and checks every enabled
        /// development section in the layout. It can also restrict the check to activities of the
        /// type set in Settings.SimulationType.
        /// </summary>
        private bool VerifyActivitiesForVehicles(out string error) 
        {
            error = "";

            if (!RunInEasyMode) 
            {
                if (error == "") 
                {
                    string err = "";

                    LayoutData Layout = this.Layout;
                    if (Layout != null)
                    {
                        // Here a cement station is found by location type. The loop breaks at the
                        // first concrete vehicle with limited capacity, whether or not a station
                        // exists.
                        List<MineVehicle> concreteVehicles = vehicles.FindVehicles(MineVehicle.VehicleTypeEnum.Concrete);
                        if (concreteVehicles != null)
                        {
                            for(int i = 0; i< concreteVehicles.Count; i++)
                            {
                                if (((ConcreteVehicle)concreteVehicles[i]).UnlimitedCapacity == false)
                                {
                                    // concrete vehicle exist here - check that cement stations exist
                                    if (Layout.FindLocation(typeof(CementStationData)) != null)
                                    {
                                        break;
                                    }
                                    error = error + string.Format("At least 1 concrete vehicle exist that require a cement station to be present." + 
                                        " No such location exist though!\n");
                                    break;
                                }
                            }
                        }
                        if (error == "")
                        {
                            // Should only test outgoing or possible to be a destination/receive location, as other locations are 
                            // of no use to test really.
                            List<LocationData> locs = Layout.PossibleDestinationsAfterSimulationRun;
                            List<SectionData> secs = Layout.GetSectionList();
                            SectionData sec = null;
                            ActivityCycle ac = null;

                            string tmpErr = null;
                            int errCounter = 0;

                            if (locs != null)
                            {
                                ActivityCategoryEnum type;

                                List<ActivityCycle> acList = null;
                                for (int i = 0; errCounter < 10 && i < locs.Count; i++)
                                {
                                    type = (ActivityCategoryEnum)((locs[i].LocationSpecificType == LocationEnum.Master ||
                                        locs[i].LocationSpecificType == LocationEnum.Slave) ? 
                                            ActivityCategoryEnum.LoadingTransport : ActivityCategoryEnum.Proccessing);

                                    acList = locs[i].ActivityCycles;
                                    for (int j = 0; j < acList.Count; j++)
                                    {
                                        if (!CheckActivityCycle4Vehicles(locs[i].Area, type, acList[j], out tmpErr))
                                        {
                                            error = error + tmpErr + string.Format(" At location {0}\n", locs[i].Name);
                                            errCounter++;
                                        }
                                    }
                                }
                            }

                            bool dischargeActivityPresent = false;
                            if (secs != null)
                            {
                                try
                                {
                                    Activity act = null;
                                    ActivityTypeEnum filterActivityType = Settings.SimulationType;
                                    
                                    for (int i = 0; errCounter < 10 && i < secs.Count; i++)
                                    {
                                        sec = secs[i];
                                        if (!sec.Disabled && sec.DevelopmentSection)
                                        {
                                            // When the run has a fixed end date, sections that use
                                            // a start date earlier than SimEndDate are skipped
                                            // entirely.
                                            if (!settings.SimulateUntilFinished && sec.UseStartdate && sec.StartDate < settings.SimEndDate)
                                            {
                                                continue;
                                            }

                                            ac = sec.ActivityCycle;
                                            if (ac != null)
                                            {
                                                // Possibility to only run activities of one type
                                                for (int j = 0; j < ac.Count; j++)
                                                {
                                                    act = ac[j];
                                                    
                                                    // With SimulationType set to Any, every activity is
                                                    // checked. Otherwise only activities of that type
                                                    // are verified and counted for
                                                    // dischargeActivityPresent.
                                                    if (filterActivityType != ActivityTypeEnum.Any && 
                                                        filterActivityType != act.Type)
                                                    {
                                                        continue;
                                                    }
                                                    
                                                    if (act.Type == ActivityTypeEnum.LoadingTransport)
                                                    {
                                                        dischargeActivityPresent = true;
                                                    }
                                                    if (!act.Verify(LoadingTransportModeEnum.None, out tmpErr))
                                                    {
                                                        error = error + string.Format("At {0}: Activity {1} error;{2}\n",
                                                            sec.Name, act.ActivityName, tmpErr);
                                                        errCounter++;
                                                    }
                                                }

                                                if (!CheckActivityCycle4Vehicles(sec.Area, ActivityCategoryEnum.Development, ac, out tmpErr))
                                                {
                                                    error = error + tmpErr + string.Format(" At section {0}\n", sec.Name);
                                                    errCounter++;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    System.Console.WriteLine(e.Message);
                                }
                            }

                            if (locs.Count == 0)
                            {
                                if (dischargeActivityPresent)
                                    error = error + "No location exist that can receive rock from loading&transport. At least one must be placed in the layout!\n";
                            }
                        }
                    }
                }
            }

            if (error != "")
            {
                return false;

            }
            else
            {
                return true;
            }
        }

        // Only tests for vehicle capability, not for vehicle operational state.
        private bool CheckActivityCycle4Vehicles(int Area, ActivityCategoryEnum actCategory, ActivityCycle cycle, out string error)
        {
            // For each activity that needs vehicles, checks that for every phase some active
            // vehicle in Vehicles can take the master role, the slave role, or both. Need codes
            // are 1 for master only, 2 for slave only and 3 for both. masterPresentButNoOperator
            // collects bit 1 when masters were found for all phases and bit 2 when slaves were,
            // and any mismatch with the need code adds a message. All messages are concatenated
            // into error.
            ResourceManager res_man = null;
            ResourceSet res_set = null;
            Activity act = null;
            error = "";
            int j;
            int i;
            int phase;
            int iPhase = 0;
            for (i = 0; i < cycle.Count; i++)
            {
                act = cycle[i];
                int phases = act.Phases;
                // only for activities with vehicles
                if (act.AreVehiclesNeeded)
                {
                    byte masterPresentButNoOperator = 0;
                    // testing for loading vehicles different from other activities...
                    byte inNeedOfCapability = 1;
                    // The need code is decided once per activity from phase 0 and the Ore rock
                    // type, while the capability checks below run for every phase with
                    // RockTypeEnum.None.
                    if (act.GetIfSlaveVehiclesAreNeeded(0, RockTypeEnum.Ore))
                    {
                        if (act.GetIfMasterVehiclesAreNeeded(0, RockTypeEnum.Ore))
                        {
                            inNeedOfCapability = 3;
                        }
                        else
                        {
                            inNeedOfCapability = 2;
                        }
                    }
                    // test master capability first as this one must be available before slave...
                    if (act.GetIfMasterVehiclesAreNeeded(0, RockTypeEnum.Ore))
                    {
                        // The flag is reset for each phase. When a phase has no capable master,
                        // phase is set to phases to end the loop with the flag at 0, so it is 1
                        // only if every phase found a master.
                        for (phase = 0; phase < phases; phase++)
                        {
                            iPhase = phase;
                            masterPresentButNoOperator = 0;
                            foreach (MineVehicle vehicle in Vehicles)
                            {
                                if (vehicle.IsActive && vehicle.CanVehiclePerformActivity(Area, actCategory, act, ObjectTypeEnum.Master, phase, 
                                    RockTypeEnum.None, out j))
                                {
                                    masterPresentButNoOperator = 1;
                                    break;
                                }
                            }
                            if (masterPresentButNoOperator != 1)
                                phase = phases;
                        }
                    }
                    // testing for slave
                    if (inNeedOfCapability == 2 || (masterPresentButNoOperator != 0 && inNeedOfCapability == 3))
                    {
                        for (phase = 0; phase < phases; phase++)
                        {
                            iPhase = phase;
                            // Keeps the master bit and clears the slave bit for each phase. A
                            // phase without a capable slave leaves the value below 2 and ends the
                            // loop.
                            masterPresentButNoOperator &= 1;
                            foreach (MineVehicle vehicle in Vehicles)
                            {
                                if (vehicle.IsActive && vehicle.CanVehiclePerformActivity(Area, actCategory, act, ObjectTypeEnum.Slave, phase, RockTypeEnum.None, out j))
                                {
                                    masterPresentButNoOperator |= 2;
                                    break;
                                }
                            }
                            if (masterPresentButNoOperator < 2)
                                phase = phases;
                        }
                    }

                    // master or slave is missing...
                    if (masterPresentButNoOperator != inNeedOfCapability)
                    {
                        string activityname = null;
                        if (act.Type != ActivityTypeEnum.User)
                        {
                            // Built-in activity types get their display name from the
                            // PropertyNames resource under the key "Activity_<Type>_Name" in the
                            // current UI culture. User activities use their own name.
                            res_man = new ResourceManager("SyvoLia.Baseclasses.PropertyNames", this.GetType().Assembly);
                            res_set = res_man.GetResourceSet(System.Threading.Thread.CurrentThread.CurrentUICulture, true, true);
                            activityname = res_set.GetString(string.Format("Activity_{0}_Name", act.Type));
                        }
                        else
                        {
                            activityname = act.ActivityName;
                        }


                        if (act.GetIfSlaveVehiclesAreNeeded(0, RockTypeEnum.Ore))
                        {
                            // Bit 1 is the master bit, and the primary-vehicle message is added
                            // when it was needed but not found. Bit 2 is handled the same way and
                            // adds the secondary-vehicle message.
                            byte tmpSlave = (byte)(masterPresentButNoOperator & 1);
                            if ((inNeedOfCapability & 1) != 0 && tmpSlave == 0)
                            {
                                error = error + string.Format("No vehicle can perform the {0} activity! Primary vehicle is missing!", activityname);
                            }
                            byte tmpMaster = (byte)(masterPresentButNoOperator & 2);
                            if ((inNeedOfCapability & 2) != 0 && tmpMaster == 0)
                            {
                                error = error + string.Format("Not all vehicles exist that can perform the {0} activity! Secondary vehicle is missing!", activityname);
                            }
                        }
                        else
                        {
                            if (phases > 1)
                            {
                                // iPhase holds the last phase checked, which is the one that
                                // failed, so its entry in GetPhaseNames provides the phase label
                                // shown in the message.
                                List<string[]> names = act.GetPhaseNames();
                                error = error + string.Format("No vehicle can perform the {0} activity - phase {1}!", activityname, names[iPhase][1]);
                            }
                            else
                            {
                                error = error + string.Format("No vehicle can perform the {0} activity!", activityname);
                            }
                        }
                    }
                }
            }
            if (error != "")
                return false;
            else
                return true;
        }
    }
}
