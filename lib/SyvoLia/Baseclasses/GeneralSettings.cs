/*
 * Holds one simulation's general settings and converts values between the internal metric units
 * and the units the user picks. The fields carry the defaults. The deserialization constructor
 * reads any of seven saved layouts, chosen by the "gsV" number, while GetObjectData always writes
 * the newest layout, number 6. A save-then-load therefore always goes through case 6, and those
 * two methods must stay key-for-key in step. Every conversion method and Factor property branches
 * on Unit, whose setter also fills the display label strings. Several members are static, so
 * loading or clearing any one instance changes what every instance sees.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Runtime.Serialization;
using SyvoLia.Core;


namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Serialization goes through ISerializable rather than field-by-field. Field initializers
    /// still run before the deserialization constructor body, so instance fields that GetObjectData
    /// never writes come back with their initializer values after a load. These are
    /// ShiftForNonVehicleActivties, Culture, Currency, PrecheckIntervalChecks,
    /// TestDevelopmentSequence, CollectLTAnalyzeStatistics and simulationType, plus the label
    /// strings, which come back null.
    /// </summary>
    [Serializable()]
    public class GeneralSettings : ISerializable
    {
        /// <summary>
        /// Saved under "MG" and "LCG" and read back from layout 4 on. In layouts 4 and 5 they sit
        /// in a try block, so a file missing a key leaves that seed, and any read after it, at its
        /// current value; for a new object that value is 0.
        /// </summary>
        public long MGSeed = 0;
        public long LCGSeed = 0;
        /// <summary>
        /// Never written by GetObjectData, so it is Guid.Empty after every load.
        /// </summary>
        public Guid ShiftForNonVehicleActivties = Guid.Empty;
        public enum LocationLockModeEnum { ReleaseAlways=0, LockDuringBreaks }
        /// <summary>
        /// Saved as "LLM". Files older than layout 5, and layout 5 files whose try block stops
        /// before this key, keep LockDuringBreaks.
        /// </summary>
        public LocationLockModeEnum LocationLockMode = LocationLockModeEnum.LockDuringBreaks;
        /// <summary>
        /// Read from "WSCM" only in layouts 4 to 6; older files keep TruckSizeAccurate.
        /// </summary>
        public WorkSimplificationLevelForCMEnum WorkSimplificationLevelForCM = WorkSimplificationLevelForCMEnum.TruckSizeAccurate;
        /// <summary>
        /// Has no initializer, so a new instance holds the enum's zero value until it is set;
        /// ClearAll sets it explicitly. Layouts 0 to 4 stored only a yes/no flag, which is mapped
        /// to AllowMeetings or DontAllowMeetings. Files older than layout 5 can therefore only
        /// produce those two modes.
        /// </summary>
        public MeetingModeEnum DefaultMeetingModeForVehicles;
        public bool SimulateUntilFinished = false;

        /// <summary>
        /// Replaced as a whole object from "TS" in layouts 4 to 6; older files keep this freshly
        /// built instance.
        /// </summary>
        public TruckBehaviour TruckSettings = new TruckBehaviour();

        /// <summary>
        /// Both dates are taken when the object is built. The start is midnight of the current day;
        /// the end is the current time one month later. An object built at 14:30 therefore ends at
        /// 14:30 a month on. Layouts 3 to 6 overwrite both.
        /// </summary>
        public DateTime SimStartDate = DateTime.Today;
        public DateTime SimEndDate= DateTime.Now.AddMonths(1);

        /// <summary>
        /// Saved as "gsRP" from layout 3 on; older files keep OneMonth.
        /// </summary>
        public ReportLengthEnum ReportPeriod = ReportLengthEnum.OneMonth;

        /// <summary>
        /// The BasicSetup setter forces both of these to true when basic setup is switched on.
        /// Layout 3 reads only UseEasyShiftScheduling; UseEasyAvailability ("UEA") is read from
        /// layout 4 on, so layout 3 files keep true for it.
        /// </summary>
        public bool UseEasyShiftScheduling = true;
        public bool UseEasyAvailability = true;

        /// <summary>
        /// Static, so one list is shared by every instance. Each deserialization replaces it,
        /// ClearAll sets it to null, and GetObjectData writes whatever it holds at save time.
        /// Layouts 0 and 1 stored a single number instead. That number becomes a one-element list
        /// holding an AreaInfo(-1, 0) with its Info set to the number, or null when the number is 0
        /// or less.
        /// </summary>
        public static List<AreaInfo> MaximumConcurrentActivityCyclesPerArea = null;

        /// <summary>
        /// Layouts 3 to 5 rebuild this from a saved WorkModeEnum, always with Guid.Empty. Layout 6
        /// stores the whole object under "WMI".
        /// </summary>
        public WorkModeInformation WorkModeInfo = new WorkModeInformation(Guid.Empty, 2);

        /// <summary>
        /// Static and not saved, so it keeps its value across loads and is shared by all instances.
        /// </summary>
        public static bool SearchForBestVehicle = false;
    
        /// <summary>
        /// Saved as "gsLVD" from layout 3 on; earlier files keep Guid.Empty.
        /// </summary>
        public Guid LightVehicleDisturbance = Guid.Empty;
        /// <summary>
        /// The Unit setter overwrites TonString with "ton" or "tonne". Currency is not saved and is
        /// "SEK" after every load.
        /// </summary>
        public string TonString = "tonne";
        public string Currency = "SEK";

        /// <summary>
        /// Saved as a 64-bit value under "gsYPK" from layout 3 on.
        /// </summary>
        public long YearlyProductionKilos = 0;


        /// <summary>
        /// These labels are filled only by the Unit setter. Neither the parameterless constructor
        /// nor deserialization runs that setter, because deserialization writes m_Unit directly.
        /// The labels therefore stay null until Unit is assigned.
        /// </summary>
        public string SmallDistanceUnitString;
        public string BigDistanceUnitString;
        public string SpeedUnitString;
        public string CubicString;
        public string AreaString;
        public string SmallWeightString;
        public string SmallDensityUnitString;
        public string WeightUnitStringTonne;
        public string WeightSmallUnitString;
        public string AccelerationString;
        public string MineralWeightUnitForGold;
        public string SmallDistanceUnitStringLongFormat;

        /// <summary>
        /// Not saved; each instance, whether new or loaded, starts with an en-GB culture.
        /// </summary>
        public System.Globalization.CultureInfo Culture = new System.Globalization.CultureInfo("en-GB");

        /// <summary>
        /// Read from "PIAL" from layout 4 on; earlier files keep false.
        /// </summary>
        public bool PerformIdleAtCurrentLocation = false;

        public int PrecheckIntervalChecks = 1800;
        
        public bool TestDevelopmentSequence =false;

        /// <summary>
        /// EnableActivitySwitchTimes ("EAST") and CollectSpentTimeStatisticsPerSection ("CSTSPS")
        /// are both read from layout 4 on and have no initializer, so they default to false.
        /// </summary>
        public bool EnableActivitySwitchTimes;
        public bool CollectSpentTimeStatisticsPerSection;

        /// <summary>
        /// Read from "ASTV" from layout 4 on. It has no initializer, so it is null until set or
        /// loaded.
        /// </summary>
        public DistributionInfoList ActivitySwitchTimeForVehicles;




        /// <summary>
        /// Not saved, so it is false after every load.
        /// </summary>
        public bool CollectLTAnalyzeStatistics;

        /// <summary>
        /// Static, shared and not saved. The float literal 20.0f widens to exactly 20.0.
        /// </summary>
        public static double MinimumLTSectionLengthInIntersection = 20.0f;
	

        /// <summary>
        /// Static, so every load writes this shared value and ClearAll resets it to -1. The last
        /// instance loaded or cleared decides the value for all of them. It is exposed through the
        /// static ZDirection property.
        /// </summary>
        private static int m_ZDirection = -1;
        /// <summary>
        /// These defaults are the values ClearAll restores, except generalLength. The property
        /// setters below range-check new values, but the deserialization constructor and ClearAll
        /// write these fields directly without those checks.
        /// </summary>
        private double defaultSpeedLimitUp = 6.94;
        private double defaultSpeedLimitDown = 6.94;
        private double defaultRollingResistance = 0.03;
        private bool defaultDoubleLanes = false;
        /// <summary>
        /// ClearAll empties this same list object in place rather than replacing it, so a caller
        /// still holding the list from BlastTimes sees it cleared.
        /// </summary>
        private BlastInfoList m_BlastTimes = new BlastInfoList();
        private int meetingTime = 60;
        private int turnAroundTime = 30;
        private int generalLength = 0;
        private int wasteDensity = 2000;
        private int oreDensity = 2600;

        public enum UnitEnum { Metric = 0, Imperial = 1 };
        /// <summary>
        /// Has no initializer, so a new instance is Metric (the value 0) while the label strings
        /// are still null.
        /// </summary>
        private UnitEnum m_Unit;

        private bool m_BasicSetup = true;
        private int m_WorkTimeDistributionType = 0;
        /// <summary>
        /// Not saved; GetAllowedVehicleType maps it to a vehicle type.
        /// </summary>
        private ActivityTypeEnum simulationType = ActivityTypeEnum.Any;


        

        // ********************************************************************
        public GeneralSettings()
        {
        }
        // ********************************************************************
        protected GeneralSettings(SerializationInfo info, StreamingContext context)
        {
            // A missing "gsV" key makes GetInt32 throw a SerializationException. The empty catch
            // turns that into version 0, the layout whose keys carry "m_" and other older names.
            int gsVersion = 0;

            try
            {
                gsVersion = info.GetInt32("gsV");
            }
            catch (Exception)
            {
            }

            // Each case reads its own layout's key names. SerializationInfo looks values up by
            // name, so the order of reads inside a case does not matter. Any key missing outside a
            // try block throws and aborts the whole load. Files keep the number they were written
            // with, so each existing case must keep reading the keys its layout used.
            switch (gsVersion)
            {
                // Layout 0 has no unit, dates, seeds or truck settings; those keep their
                // initializer values.
                case 0:
                    oreDensity = info.GetInt32("m_OreDensity");
                    wasteDensity = info.GetInt32("m_WasteDensity");
                    m_ZDirection = info.GetInt32("m_ZDirection");
                    defaultSpeedLimitUp = info.GetDouble("m_DefaultSpeedLimitUp");
                    defaultSpeedLimitDown = info.GetDouble("m_DefaultSpeedLimitDown");
                    defaultRollingResistance = info.GetDouble("m_DefaultRollingResistance");
                    defaultDoubleLanes = info.GetBoolean("defaultDoubleLanes");

                    // Layouts 0 to 4 store meeting permission as a boolean rather than as a
                    // MeetingModeEnum.
                    bool b = info.GetBoolean("defaultAllowVehiclesToMeet");

                    DefaultMeetingModeForVehicles = b? MeetingModeEnum.AllowMeetings: MeetingModeEnum.DontAllowMeetings;

                    meetingTime = info.GetInt32("m_MeetingTime");
                    turnAroundTime = info.GetInt32("m_TurnAroundTime");
                    generalLength = info.GetInt32("mGeneralLength");

                    // Converts the stored single count into the list form. A stored 3 yields one
                    // AreaInfo(-1, 0) with Info 3; a stored 0 or a negative number leaves the list
                    // null.
                    AreaInfo area = new AreaInfo(-1, 0);
                    area.Info = info.GetInt32("maximumConcurrentFaces");
                    // Clearing first matters because the list is static. Without it, a list left
                    // by a previously loaded instance would survive whenever this file's count is
                    // 0 or less.
                    MaximumConcurrentActivityCyclesPerArea = null;

                    if (area.Info > 0)
                    {
                        MaximumConcurrentActivityCyclesPerArea = new List<AreaInfo>();
                        MaximumConcurrentActivityCyclesPerArea.Add(area);
                    }

                    // Layout 0 stored blast times as a plain array, which is copied into a new
                    // BlastInfoList. Any other BlastInfoList state, such as
                    // ProhibitWorkInAreaWhenBlasting, keeps whatever a new list holds.
                    BlastInfo[] blastTimes = (BlastInfo[])info.GetValue("m_BlastTimes", typeof(BlastInfo[]));
                    m_BlastTimes = new BlastInfoList();
                    m_BlastTimes.AddRange(blastTimes);

                    break;

                // Same data as layout 0 under the "gs" key names, with blast times stored directly
                // as a BlastInfoList.
                case 1:
                    oreDensity = info.GetInt32("gsOD");
                    wasteDensity = info.GetInt32("gsWD");
                    m_ZDirection = info.GetInt32("gsZDir");
                    defaultSpeedLimitUp = info.GetDouble("gsDefSpeedUp");
                    defaultSpeedLimitDown = info.GetDouble("gsDefSpeedDw");
                    defaultRollingResistance = info.GetDouble("gsDefRoll");
                    defaultDoubleLanes = info.GetBoolean("gsDefDL");

                    bool bb = info.GetBoolean("gsDefAllowMeet");

                    DefaultMeetingModeForVehicles = bb? MeetingModeEnum.AllowMeetings: MeetingModeEnum.DontAllowMeetings;

                    meetingTime = info.GetInt32("gsMeetTime");
                    turnAroundTime = info.GetInt32("gsTurnTime");
                    generalLength = info.GetInt32("gsGL");

                    // Same single-count conversion as layout 0: a positive "gsMaxFaces" gives a
                    // one-element list, anything else null.
                    AreaInfo area1 = new AreaInfo(-1, 0);
                    area1.Info = info.GetInt32("gsMaxFaces");
                    MaximumConcurrentActivityCyclesPerArea = null;

                    if (area1.Info > 0)
                    {
                        MaximumConcurrentActivityCyclesPerArea = new List<AreaInfo>();
                        MaximumConcurrentActivityCyclesPerArea.Add(area1);
                    }


                    m_BlastTimes = (BlastInfoList)info.GetValue("gsBlast", typeof(BlastInfoList));

                    break;

                // Layout 2 stores the per-area list whole under "gsMCAC" instead of a single
                // count.
                case 2:
                    oreDensity = info.GetInt32("gsOD");
                    wasteDensity = info.GetInt32("gsWD");
                    m_ZDirection = info.GetInt32("gsZDir");
                    defaultSpeedLimitUp = info.GetDouble("gsDefSpeedUp");
                    defaultSpeedLimitDown = info.GetDouble("gsDefSpeedDw");
                    defaultRollingResistance = info.GetDouble("gsDefRoll");
                    defaultDoubleLanes = info.GetBoolean("gsDefDL");

                    bool bbb = info.GetBoolean("gsDefAllowMeet");

                    DefaultMeetingModeForVehicles = bbb ? MeetingModeEnum.AllowMeetings : MeetingModeEnum.DontAllowMeetings;
                    
                    meetingTime = info.GetInt32("gsMeetTime");
                    turnAroundTime = info.GetInt32("gsTurnTime");
                    generalLength = info.GetInt32("gsGL");
                    MaximumConcurrentActivityCyclesPerArea = (List<AreaInfo>)info.GetValue("gsMCAC", typeof(List<AreaInfo>));
                    m_BlastTimes = (BlastInfoList)info.GetValue("gsBlast", typeof(BlastInfoList));

                    break;

                // Layout 3 adds light vehicle disturbance, dates, report period, unit, setup
                // flags, yearly production and work mode to layout 2.
                case 3:
                    oreDensity = info.GetInt32("gsOD");
                    wasteDensity = info.GetInt32("gsWD");
                    m_ZDirection = info.GetInt32("gsZDir");
                    defaultSpeedLimitUp = info.GetDouble("gsDefSpeedUp");
                    defaultSpeedLimitDown = info.GetDouble("gsDefSpeedDw");
                    defaultRollingResistance = info.GetDouble("gsDefRoll");
                    defaultDoubleLanes = info.GetBoolean("gsDefDL");

                    bool bbbb = info.GetBoolean("gsDefAllowMeet");

                    DefaultMeetingModeForVehicles = bbbb ? MeetingModeEnum.AllowMeetings : MeetingModeEnum.DontAllowMeetings;
                    
                    meetingTime = info.GetInt32("gsMeetTime");
                    turnAroundTime = info.GetInt32("gsTurnTime");
                    generalLength = info.GetInt32("gsGL");
                    MaximumConcurrentActivityCyclesPerArea = (List<AreaInfo>)info.GetValue("gsMCAC", typeof(List<AreaInfo>));
                    m_BlastTimes = (BlastInfoList)info.GetValue("gsBlast", typeof(BlastInfoList));
                    LightVehicleDisturbance =(Guid)info.GetValue("gsLVD", typeof(Guid));


                    // Reads stop at the first missing key, and values read before it stay. For
                    // example, if "gsRP" is missing, the dates and SimulateUntilFinished are
                    // loaded, but ReportPeriod, m_Unit and every later field keep their defaults.
                    try
                    {
                        SimStartDate = info.GetDateTime("gsSSD");
                        SimEndDate = info.GetDateTime("gsSED");
                        SimulateUntilFinished = info.GetBoolean("gsSUF");
                        ReportPeriod = (ReportLengthEnum)info.GetValue("gsRP", typeof(ReportLengthEnum));
                        m_Unit = (UnitEnum)info.GetValue("gsU", typeof(UnitEnum));
                        UseEasyShiftScheduling = info.GetBoolean("gsUESS");
                        m_BasicSetup = info.GetBoolean("gsBS");
                        m_WorkTimeDistributionType = info.GetInt32("gsWTDT");
                        YearlyProductionKilos = info.GetInt64("gsYPK");

                        WorkModeEnum wme = (WorkModeEnum)info.GetValue("gsWLM", typeof(WorkModeEnum));

                        // The saved enum is cast to int and wrapped with Guid.Empty, matching how
                        // the field initializer builds the default.
                        WorkModeInfo = new WorkModeInformation(Guid.Empty, (int)wme);

                    }
                    catch //This happens if we load a small system..
                    {
                        
                    }
                    
                    
                    break;
                // Layout 4 adds WSCM, truck settings, UEA, PIAL, EAST, CSTSPS and ASTV, all
                // required; only the seeds are optional.
                case 4:
                    WorkSimplificationLevelForCM = (WorkSimplificationLevelForCMEnum)info.GetValue("WSCM", typeof(WorkSimplificationLevelForCMEnum));
                    oreDensity = info.GetInt32("gsOD");
                    wasteDensity = info.GetInt32("gsWD");
                    m_ZDirection = info.GetInt32("gsZDir");
                    defaultSpeedLimitUp = info.GetDouble("gsDefSpeedUp");
                    defaultSpeedLimitDown = info.GetDouble("gsDefSpeedDw");
                    defaultRollingResistance = info.GetDouble("gsDefRoll");
                    defaultDoubleLanes = info.GetBoolean("gsDefDL");

                    bool bbbbb = info.GetBoolean("gsDefAllowMeet");

                    DefaultMeetingModeForVehicles = bbbbb ? MeetingModeEnum.AllowMeetings : MeetingModeEnum.DontAllowMeetings;

                    
                    m_BlastTimes = (BlastInfoList)info.GetValue("gsBlast", typeof(BlastInfoList));
                    meetingTime = info.GetInt32("gsMeetTime");
                    turnAroundTime = info.GetInt32("gsTurnTime");
                    generalLength = info.GetInt32("gsGL");
                    TruckSettings = (TruckBehaviour)info.GetValue("TS", typeof(TruckBehaviour));
                    MaximumConcurrentActivityCyclesPerArea = (List<AreaInfo>)info.GetValue("gsMCAC", typeof(List<AreaInfo>));
                    LightVehicleDisturbance = (Guid)info.GetValue("gsLVD", typeof(Guid));

                    
                    SimStartDate = info.GetDateTime("gsSSD");
                    SimEndDate = info.GetDateTime("gsSED");
                    SimulateUntilFinished = info.GetBoolean("gsSUF");
                    ReportPeriod = (ReportLengthEnum)info.GetValue("gsRP", typeof(ReportLengthEnum));
                    m_Unit = (UnitEnum)info.GetValue("gsU", typeof(UnitEnum));
                    UseEasyShiftScheduling = info.GetBoolean("gsUESS");
                    UseEasyAvailability = info.GetBoolean("UEA");
                    m_BasicSetup = info.GetBoolean("gsBS");
                    m_WorkTimeDistributionType = info.GetInt32("gsWTDT");
                    YearlyProductionKilos = info.GetInt64("gsYPK");

                    WorkModeEnum wmee = (WorkModeEnum)info.GetValue("gsWLM", typeof(WorkModeEnum));

                    WorkModeInfo = new WorkModeInformation(Guid.Empty, (int)wmee);


                    PerformIdleAtCurrentLocation = info.GetBoolean("PIAL");
    
                    EnableActivitySwitchTimes = info.GetBoolean("EAST");
                    CollectSpentTimeStatisticsPerSection = info.GetBoolean("CSTSPS");

                    ActivitySwitchTimeForVehicles = (DistributionInfoList)info.GetValue("ASTV", typeof(DistributionInfoList));

                    // LCG is read first, so a missing "LCG" leaves both seeds unchanged, while a
                    // missing "MG" leaves only MGSeed unchanged.
                    try
                    {
                        LCGSeed = info.GetInt64("LCG");
                        MGSeed = info.GetInt64("MG");
                    }
                    catch
                    {
                    }
                    
                    break;

                // Layout 5 stores the meeting mode as a MeetingModeEnum under "DMFV" instead of a
                // boolean, and adds LocationLockMode.
                case 5:

                    WorkSimplificationLevelForCM = (WorkSimplificationLevelForCMEnum)info.GetValue("WSCM", typeof(WorkSimplificationLevelForCMEnum));
                    oreDensity = info.GetInt32("gsOD");
                    wasteDensity = info.GetInt32("gsWD");
                    m_ZDirection = info.GetInt32("gsZDir");
                    defaultSpeedLimitUp = info.GetDouble("gsDefSpeedUp");
                    defaultSpeedLimitDown = info.GetDouble("gsDefSpeedDw");
                    defaultRollingResistance = info.GetDouble("gsDefRoll");
                    defaultDoubleLanes = info.GetBoolean("gsDefDL");

                    

                    DefaultMeetingModeForVehicles = (MeetingModeEnum)info.GetValue("DMFV", typeof(MeetingModeEnum));



                    m_BlastTimes = (BlastInfoList)info.GetValue("gsBlast", typeof(BlastInfoList));
                    meetingTime = info.GetInt32("gsMeetTime");
                    turnAroundTime = info.GetInt32("gsTurnTime");
                    generalLength = info.GetInt32("gsGL");
                    TruckSettings = (TruckBehaviour)info.GetValue("TS", typeof(TruckBehaviour));
                    MaximumConcurrentActivityCyclesPerArea = (List<AreaInfo>)info.GetValue("gsMCAC", typeof(List<AreaInfo>));
                    LightVehicleDisturbance = (Guid)info.GetValue("gsLVD", typeof(Guid));


                    SimStartDate = info.GetDateTime("gsSSD");
                    SimEndDate = info.GetDateTime("gsSED");
                    SimulateUntilFinished = info.GetBoolean("gsSUF");
                    ReportPeriod = (ReportLengthEnum)info.GetValue("gsRP", typeof(ReportLengthEnum));
                    m_Unit = (UnitEnum)info.GetValue("gsU", typeof(UnitEnum));
                    UseEasyShiftScheduling = info.GetBoolean("gsUESS");
                    UseEasyAvailability = info.GetBoolean("UEA");
                    m_BasicSetup = info.GetBoolean("gsBS");
                    m_WorkTimeDistributionType = info.GetInt32("gsWTDT");
                    YearlyProductionKilos = info.GetInt64("gsYPK");

                    WorkModeEnum wmeee = (WorkModeEnum)info.GetValue("gsWLM", typeof(WorkModeEnum));

                    WorkModeInfo = new WorkModeInformation(Guid.Empty, (int)wmeee);


                    PerformIdleAtCurrentLocation = info.GetBoolean("PIAL");

                    EnableActivitySwitchTimes = info.GetBoolean("EAST");
                    CollectSpentTimeStatisticsPerSection = info.GetBoolean("CSTSPS");

                    ActivitySwitchTimeForVehicles = (DistributionInfoList)info.GetValue("ASTV", typeof(DistributionInfoList));

                    // The seeds and lock mode share one try block, so the first missing key skips
                    // the rest. A file without "LCG" also keeps LocationLockMode at
                    // LockDuringBreaks.
                    try
                    {
                        LCGSeed = info.GetInt64("LCG");
                        MGSeed = info.GetInt64("MG");
                        LocationLockMode = (LocationLockModeEnum)info.GetValue("LLM", typeof(LocationLockModeEnum));
                    }
                    catch
                    {
                    }



                    break;
                // Layout 6 is the one GetObjectData writes. Every key is required, and
                // WorkModeInfo is restored as a whole object from "WMI".
                case 6:

                    WorkSimplificationLevelForCM = (WorkSimplificationLevelForCMEnum)info.GetValue("WSCM", typeof(WorkSimplificationLevelForCMEnum));
                    oreDensity = info.GetInt32("gsOD");
                    wasteDensity = info.GetInt32("gsWD");
                    m_ZDirection = info.GetInt32("gsZDir");
                    defaultSpeedLimitUp = info.GetDouble("gsDefSpeedUp");
                    defaultSpeedLimitDown = info.GetDouble("gsDefSpeedDw");
                    defaultRollingResistance = info.GetDouble("gsDefRoll");
                    defaultDoubleLanes = info.GetBoolean("gsDefDL");



                    DefaultMeetingModeForVehicles = (MeetingModeEnum)info.GetValue("DMFV", typeof(MeetingModeEnum));



                    m_BlastTimes = (BlastInfoList)info.GetValue("gsBlast", typeof(BlastInfoList));
                    meetingTime = info.GetInt32("gsMeetTime");
                    turnAroundTime = info.GetInt32("gsTurnTime");
                    generalLength = info.GetInt32("gsGL");
                    TruckSettings = (TruckBehaviour)info.GetValue("TS", typeof(TruckBehaviour));
                    MaximumConcurrentActivityCyclesPerArea = (List<AreaInfo>)info.GetValue("gsMCAC", typeof(List<AreaInfo>));
                    LightVehicleDisturbance = (Guid)info.GetValue("gsLVD", typeof(Guid));


                    SimStartDate = info.GetDateTime("gsSSD");
                    SimEndDate = info.GetDateTime("gsSED");
                    SimulateUntilFinished = info.GetBoolean("gsSUF");
                    ReportPeriod = (ReportLengthEnum)info.GetValue("gsRP", typeof(ReportLengthEnum));
                    m_Unit = (UnitEnum)info.GetValue("gsU", typeof(UnitEnum));
                    UseEasyShiftScheduling = info.GetBoolean("gsUESS");
                    UseEasyAvailability = info.GetBoolean("UEA");
                    m_BasicSetup = info.GetBoolean("gsBS");
                    m_WorkTimeDistributionType = info.GetInt32("gsWTDT");
                    YearlyProductionKilos = info.GetInt64("gsYPK");

                    WorkModeInfo = (WorkModeInformation)info.GetValue("WMI", typeof(WorkModeInformation));


                    PerformIdleAtCurrentLocation = info.GetBoolean("PIAL");

                    EnableActivitySwitchTimes = info.GetBoolean("EAST");
                    CollectSpentTimeStatisticsPerSection = info.GetBoolean("CSTSPS");

                    ActivitySwitchTimeForVehicles = (DistributionInfoList)info.GetValue("ASTV", typeof(DistributionInfoList));

                    LCGSeed = info.GetInt64("LCG");
                    MGSeed = info.GetInt64("MG");
                    LocationLockMode = (LocationLockModeEnum)info.GetValue("LLM", typeof(LocationLockModeEnum));
               
                    break;
                
                
                // Any other number, including one above 6, throws an Exception.
                default:
                    throw (new Exception("Version not supported for General Settings class!"));
		    }
        }

        // ********************************************************************
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always writes layout 6 with every key case 6 reads. Dropping or renaming a key here
            // makes files saved afterwards fail to load through case 6.
            info.AddValue("gsV", 6);
            info.AddValue("WSCM", WorkSimplificationLevelForCM);
            info.AddValue("gsOD", oreDensity);
            info.AddValue("gsWD", wasteDensity);
            info.AddValue("gsZDir", m_ZDirection);
            info.AddValue("gsDefSpeedUp", defaultSpeedLimitUp);
            info.AddValue("gsDefSpeedDw", defaultSpeedLimitDown);
            info.AddValue("gsDefRoll", defaultRollingResistance);
            info.AddValue("gsDefDL", defaultDoubleLanes);

            info.AddValue("DMFV", DefaultMeetingModeForVehicles);


            info.AddValue("gsBlast", m_BlastTimes);
            info.AddValue("gsMeetTime", meetingTime);
            info.AddValue("gsTurnTime", turnAroundTime);
            info.AddValue("gsGL", generalLength);
            info.AddValue("TS",  TruckSettings);
            // Writes the static list shared by all instances, so saving any instance stores the
            // same list.
            info.AddValue("gsMCAC", MaximumConcurrentActivityCyclesPerArea);
            info.AddValue("gsLVD", LightVehicleDisturbance);

            info.AddValue("gsSSD", SimStartDate);
            info.AddValue("gsSED", SimEndDate);
            info.AddValue("gsSUF", SimulateUntilFinished);
            info.AddValue("gsRP", ReportPeriod);
            info.AddValue("gsU", m_Unit);
            info.AddValue("gsUESS", UseEasyShiftScheduling);
            info.AddValue("UEA", UseEasyAvailability);
            info.AddValue("gsBS", m_BasicSetup);
            info.AddValue("gsWTDT", m_WorkTimeDistributionType);
            info.AddValue("gsYPK", YearlyProductionKilos);

            // Stored as a whole object, unlike layouts 3 to 5, which kept only a WorkModeEnum.
            info.AddValue("WMI", WorkModeInfo);

            info.AddValue("PIAL", PerformIdleAtCurrentLocation);
            info.AddValue("EAST", EnableActivitySwitchTimes);
            info.AddValue("CSTSPS", CollectSpentTimeStatisticsPerSection);
            info.AddValue("ASTV", ActivitySwitchTimeForVehicles);

            info.AddValue("LCG", LCGSeed);
            info.AddValue("MG", MGSeed);
            info.AddValue("LLM", LocationLockMode);
        }
        // ********************************************************************
        public virtual void ClearAll()
        {
            // Restores only part of the state. generalLength, dates, seeds, TruckSettings, the
            // unit and the other public fields keep their values. Resetting the static ZDirection
            // and the static per-area list affects every instance.
            m_ZDirection = -1;
            defaultSpeedLimitUp = 6.94;
            defaultSpeedLimitDown = 6.94;
            defaultRollingResistance = 0.03;
            defaultDoubleLanes = false;
            DefaultMeetingModeForVehicles = MeetingModeEnum.AllowMeetings;
            // Clears the existing list in place and resets its prohibit flag; the list object
            // itself is kept.
            m_BlastTimes.Clear();
            m_BlastTimes.ProhibitWorkInAreaWhenBlasting = false;
            meetingTime = 60;
            turnAroundTime = 30;
            wasteDensity = 2000;
            oreDensity = 2600;
            MaximumConcurrentActivityCyclesPerArea = null;
        }


        // ********************************************************************
        public double Convert2MetersFromSmallDistance(double Value2Convert)
        {
            // Every conversion method reads Unit at call time and returns 0 for any UnitEnum value
            // other than Metric and Imperial. Example: 100 ft in Imperial gives 30.48 m, rounded
            // to five decimals.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 0.3048, 5);  //feet to meters
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert, 5);  //no change
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2SmallDistanceFromMeters(double Value2Convert)
        {
            // Rounds to two decimals. 10 m in Imperial gives 32.8083…, which becomes 32.81 ft.
            // Converting back through Convert2MetersFromSmallDistance then gives 10.00049 m.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 3.280839895, 2);
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert, 2);
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2BigDistanceFromMeters(double Value2Convert)
        {
            // The Metric branch divides without rounding, while Imperial rounds to two decimals.
            // 2500 m gives 2.5 km, or 1.553… rounded to 1.55 miles.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 0.0006213712, 2);
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Value2Convert / 1000.0;  //m to km
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2MetersPerSecond(double Value2Convert)
        {
            // The input is in the user's speed unit. Metric treats it as km/h, so 25 becomes
            // 6.94444 m/s. Imperial treats it as mph, so 10 becomes 4.4704. The trailing return 0
            // is reached only for other enum values.
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    return Math.Round(Value2Convert * 0.44704, 5);
                case UnitEnum.Metric:
                    return Math.Round(Value2Convert / 3.60, 5);
            }

            return 0;
        }
        // ********************************************************************
        public double ConvertFromMetersPerSecond(double Value2Convert)
        {
            // The inverse rounds to two decimals. 6.94 m/s gives 24.984, shown as 24.98 km/h;
            // 4.4704 m/s gives 10.0 mph.
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    return Math.Round(Value2Convert * 2.236936, 2);
                case UnitEnum.Metric:
                    return Math.Round(Value2Convert * 3.6, 2);
            }

            return 0;
        }
        // ********************************************************************
        public double Convert2SmallWeightFromKilos(double Value2Convert)
        {
            // Metric passes the value through unrounded. Imperial multiplies by 2.2046244 and
            // rounds, so 100 kg gives 220.46.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 2.2046244, 2);
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Value2Convert;
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2KilosFromSmallWeight(double Value2Convert)
        {
            // Imperial example: 100 lb × 0.45359237 gives 45.36 kg. Metric only rounds to two
            // decimals.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 0.45359237, 2); //pound to kilos
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert, 2); 
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2TonneFromKilos(double Value2Convert)
        {
            // Imperial example: 5000 kg gives 5.5115, rounded to 5.51. The Metric branch divides
            // by 1000 without rounding.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 1.1023 / 1000.0, 2);  //kg to short ton
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Value2Convert / 1000.0; //kg to metric ton
                    break;
            }

            return ReturnVal;
        }

        /// <summary>
        /// Imperial example: 10 tons × 907.194 gives 9071.94 kg. Metric multiplies by 1000 without
        /// rounding.
        /// </summary>
        public double Convert2KilosFromTonnes(double Value2Convert)
        {
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 907.194, 2); 
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Value2Convert * 1000.0; //metric ton to kilos
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2KilosPerMeterFromSmallWeight(double Value2Convert)
        {
            // Imperial divides the pound factor by the foot factor: 10 gives 14.8816…, rounded to
            // 14.88 kg/m.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 0.45359237 / 0.3048, 2);
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert, 2); //no change
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2SmallWeightPerSmallDistanceFromKiloPerMeter(double Value2Convert)
        {
            // Inverse of the method above: 14.88 kg/m gives 9.9989…, which rounds to 10.0 in
            // Imperial.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 0.3048 / 0.45359237, 2);
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert, 2); //no change
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2BigVolumePerSmallDistanceFromLitresPerMeter(double Value2Convert)
        {
            // The input is litres per meter. Metric: 2500 becomes 2.5 m³ per meter. Imperial: 2000
            // becomes 2 m³, then 2 × 1.30795 / 3.280839895 = 0.797…, rounded to 0.80.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    Value2Convert = Value2Convert / 1000.0; //from l to m³

                    ReturnVal = Math.Round(Value2Convert * 1.30795 / 3.280839895, 2);
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert / 1000.0, 2); //from l to m³
                    break;
            }

            return ReturnVal;
        }

        // ********************************************************************
        public double Convert2LitresPerMeterFromBigVolumePerSmallDistance(double Value2Convert)
        {
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    // The Imperial branch rounds to two decimals before scaling by 1000, so
                    // results move in steps of 10 litres. For example, 0.8 gives 2.0067…, then
                    // 2.01, then 2010. The Metric branch rounds after scaling, so 2.5 gives 2500.
                    ReturnVal = Math.Round(Value2Convert * 3.280839895 / 1.30795, 2);

                    ReturnVal = ReturnVal * 1000.0;//from m³ to l
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert * 1000.0, 2); //from m³ to l
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2DistancePerSecond2FromMeterPerSecond2(double Value2Convert)
        {
            // Imperial multiplies by the feet-per-meter factor: 1.5 m/s² gives 4.921…, rounded to
            // 4.92.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 3.280839895, 2);
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert, 2); //no change
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2MeterPerSecond2FromDistancePerSecond2(double Value2Convert)
        {
            // Inverse: 4.92 × 0.3048 = 1.4996…, rounded to 1.5 m/s².
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 0.3048, 2);
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert, 2); //no change
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2TonneDistanceFromMetricTonneKm(double Value2Convert)
        {
            // Example: 100 metric tonne-km × 1.1023 × 0.62137119224 = 68.4937…, giving 68.49.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 1.1023 * 0.62137119224, 2); //metric ton km to short ton miles
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert, 2); //no change
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2TimePerDistanceFromTimePerMeter(double Value2Convert)
        {
            // Time per meter is divided by the feet-per-meter factor: 3.28 s/m gives 0.99975…,
            // rounded to 1.0 s/ft.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round((Value2Convert / 3.280839895), 2); //seconds per meter to seconds per feet
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert, 2); //no change
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2TimePerMeterFromTimePerDistance(double Value2Convert)
        {
            // Inverse of the method above: 1.0 s/ft gives 3.28 s/m after rounding.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 3.280839895, 2); //seconds per feet to seconds per meter
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert, 2); //no change
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2DensityFromKiloPerCubicMeter(double Value2Convert)
        {
            // Imperial example: 2600 kg/m³ gives 0.0812…, which two-decimal rounding turns into
            // 0.08. Small densities keep only hundredths of the Imperial unit.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert / 35.314666721 * 0.0011023, 2); //kg/m³ to short ton/ft³
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert, 2); //no change
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2KiloPerCubicMeterFromDensity(double Value2Convert)
        {
            // Inverse example: 0.08 in Imperial gives about 2562.98 kg/m³.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 35.314666721 / 0.0011023, 2); //short ton/ft³ to kg/m³
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert , 2); //no change
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2MineralKilosPerTonFromMineralWeight(double Value2Convert)
        {
            // Imperial rounds before the final division by 1000, so 1 gives 28.2169…, then 28.22,
            // then 0.02822. Metric divides without rounding, so 5 gives 0.005.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 31.1034768 / 1.1023, 2) / 1000.0;
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Value2Convert / 1000.0; //gram/metric ton to gram/kg
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2MineralWeightFromMineralKilosPerTon(double Value2Convert)
        {
            // Imperial example: 0.02822 gives 28.22 / 31.1034768 × 1.1023 = 1.0001…, rounded to
            // 1.0. Metric multiplies by 1000 without rounding.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 1000.0 / 31.1034768 * 1.1023, 2);
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Value2Convert * 1000.0; //gram/kg to  gram/metric ton
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2MineralKilosFromMineralWeight(MineralInfo.MeasurementTypeEnum measure, double Value2Convert)
        {
            double ReturnVal = 0.0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    {
                        switch (measure)
                        {
                            case MineralInfo.MeasurementTypeEnum.Percent:
                                ReturnVal = Value2Convert * 1.0;
                                break;
                            case MineralInfo.MeasurementTypeEnum.WeightPerTon:
                                ReturnVal = Math.Round(Value2Convert * 31.1034768 / 1000.0, 2);
                                break;
                        }
                        break;
                    }
                case UnitEnum.Metric:
                    {
                        switch (measure)
                        {
                            case MineralInfo.MeasurementTypeEnum.Percent:
                                ReturnVal = Value2Convert * 1.0;
                                break;
                            case MineralInfo.MeasurementTypeEnum.WeightPerTon:
                                ReturnVal = Value2Convert / 1000.0;
                                break;
                        }
                        break;
                    }
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2KilosPerSecondFromTonePerHour(double Value2Convert)
        {
            // Metric example: 360 t/h gives 100 kg/s. Imperial example: 100 tons/h × 907.194… /
            // 3600 = 25.1998…, rounded to 25.2.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 907.1940488070398 / 3600.0, 2); //internal conversion to kg/s
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert * 1000.0 / 3600.0, 2); //internal conversion to kg/s
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double Convert2TonPerHourFromKilosPerSecond(double Value2Convert)
        {
            // Inverse: 100 kg/s gives 360 in Metric; 25.2 kg/s gives 100.0 in Imperial after
            // rounding.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(Value2Convert * 3600.0 / 907.1940488070398, 2);
                    break;
                case UnitEnum.Metric:
                    ReturnVal = Math.Round(Value2Convert * 3600.0 / 1000.0, 2);
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double ConvertToSquareMetersFromSmallArea(double valueToConvert)
        {
            // Imperial rounds to two decimals, so 100 ft² gives 9.29 m². Metric returns the value
            // unrounded.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(valueToConvert * 0.092903, 2); //feet² to meters²
                    break;
                case UnitEnum.Metric:
                    ReturnVal = valueToConvert; //no change
                    break;
            }

            return ReturnVal;
        }
        // ********************************************************************
        public double ConvertToSmallAreaFromSquareMeters(double valueToConvert)
        {
            // Imperial example: 10 m² × 10.764 gives 107.64 ft². Metric returns the value
            // unrounded.
            double ReturnVal = 0;
            switch (Unit)
            {
                case UnitEnum.Imperial:
                    ReturnVal = Math.Round(valueToConvert * 10.764, 2); //meters² to feet²
                    break;
                case UnitEnum.Metric:
                    ReturnVal = valueToConvert; //no change
                    break;
            }

            return ReturnVal;
        }

        /// <summary>
        /// Drilling and Grouting both map to Drillrig, and Any maps to All. Every other
        /// SimulationType throws. SimulationType is not saved, so after a load this returns All.
        /// </summary>
        public MineVehicle.VehicleTypeEnum GetAllowedVehicleType()
        {
            switch (SimulationType)
            {
                case ActivityTypeEnum.Drilling:
                    return MineVehicle.VehicleTypeEnum.Drillrig;
                case ActivityTypeEnum.Bolting:
                    return MineVehicle.VehicleTypeEnum.BoltDriller;
                case ActivityTypeEnum.Cablebolting:
                    return MineVehicle.VehicleTypeEnum.CableBolter;
                case ActivityTypeEnum.LongHoleDrilling:
                    return MineVehicle.VehicleTypeEnum.LongHole;
                case ActivityTypeEnum.Grouting:
                    return MineVehicle.VehicleTypeEnum.Drillrig;
                case ActivityTypeEnum.Any:
                    return MineVehicle.VehicleTypeEnum.All;
                default:
                    throw (new Exception(String.Format("Simulation type {0} isn't supported in fleet form!", SimulationType)));
            }
        }
        #region Accessors

        // ********************************************************************
        public int OreDensity
        {
            get { return oreDensity; }
            set
            {
                // Zero and negative values throw. The deserialization constructor and ClearAll
                // write the field directly, so loaded values bypass this check.
                if (value <= 0)
                    throw (new Exception("Ore density must be above 0!"));

                oreDensity = value;
            }

        }
        // ********************************************************************
        public int WasteDensity
        {
            get { return wasteDensity; }
            set
            {
                // Same rule as OreDensity: a value must be at least 1, or the setter throws.
                if (value <= 0)
                    throw (new Exception("Waste density must be above 0!"));

                wasteDensity = value;
            }

        }
        // ********************************************************************
        public static int ZDirection
        {
            // Static, so any int assigned here changes the value seen by every instance.
            get { return m_ZDirection; }
            set { m_ZDirection = value; }

        }
        // ********************************************************************
        public double DefaultSpeedLimitUp
        {
            get { return defaultSpeedLimitUp; }
            set
            {
                // No finite double exceeds double.MaxValue, so in effect only negative values are
                // refused.
                if (value < 0 || value > double.MaxValue)
                    throw (new Exception("Default speed limit up must be between 0 and " + double.MaxValue));

                defaultSpeedLimitUp = value;
            }

        }
        // ********************************************************************
        public double DefaultSpeedLimitDown
        {
            get { return defaultSpeedLimitDown; }
            set
            {
                // Accepts values from 0 to 2,000,000,000 inclusive.
                if (value < 0 || value > 2000000000)
                    throw (new Exception("Default speed limit down must be between 0 and " + double.MaxValue));

                defaultSpeedLimitDown = value;
            }

        }
        // ********************************************************************
        public double DefaultRollingResistance
        {
            get { return defaultRollingResistance; }
            set
            {
                // Accepts 0 to 0.99 inclusive. The default 0.03 passes, while 1.0 throws.
                if (value < 0 || value > 0.99)
                    throw (new Exception("Default rolling resistance must be between 0 and 99%"));

                defaultRollingResistance = value;
            }

        }
        // ********************************************************************

        public bool DefaultDoubleLanes
        {
            get { return defaultDoubleLanes; }
            set { defaultDoubleLanes = value; }

        }
        // ********************************************************************
        public BlastInfoList BlastTimes
        {
            get { return m_BlastTimes; }
            set 
            { 
                // Null is ignored without error and the current list stays. A non-null list is
                // stored by reference, so later changes by the caller show here.
                if (value != null)
                    m_BlastTimes = value;
            }
        }
        // ********************************************************************

        public int MeetingTime
        {
            get { return meetingTime; }
            set
            {
                
                // An int can never exceed int.MaxValue, so only negative values throw.
                // TurnAroundTime below works the same way.
                if (value < 0 || value > int.MaxValue)
                    throw (new Exception("Meeting time must be between 0 and " + int.MaxValue));

                meetingTime = value;
            }

        }
        // ********************************************************************
        public int TurnAroundTime
        {
            get { return turnAroundTime; }
            set
            {

                if (value < 0 || value > int.MaxValue)
                    throw (new Exception("Turn around time must be between 0 and " + int.MaxValue));

                turnAroundTime = value;
            }

        }
        // ********************************************************************
        public int GeneralLength
        {
            get { return generalLength; }
            set
            {
                // General length can be 0 now..
                if (value < 0)
                    throw (new Exception("General length must be 0 or above!"));

                generalLength = value;
            }

        }
        // ********************************************************************
        
        public UnitEnum Unit
        {
            get { return m_Unit; }
            set
            {
                
                // Writes the labels for the chosen system and then stores the unit. A UnitEnum
                // value outside the two members is still stored, but it leaves the labels as they
                // were, and the conversion methods then return 0. For Metric, SmallWeightString
                // and WeightSmallUnitString are both "kg"; for Imperial they differ.
                switch (value)
                {
                    case UnitEnum.Imperial:
                        SpeedUnitString = "mph";
                        SmallDistanceUnitString = "ft";
                        SmallDistanceUnitStringLongFormat = "feet";
                        BigDistanceUnitString = "mile";
                        WeightSmallUnitString = "pound";
                        WeightUnitStringTonne = "Ton";
                        SmallWeightString = "lb";
                        CubicString = "yd³";
                        SmallDensityUnitString = "ton/ft³";
                        AreaString = "ft²";
                        AccelerationString = "ft/s²";
                        TonString = "ton";
                        MineralWeightUnitForGold = "oz";
                        break;

                    case UnitEnum.Metric:
                        SpeedUnitString = "km/h";
                        SmallDistanceUnitString = "m";
                        SmallDistanceUnitStringLongFormat = "meter";
                        BigDistanceUnitString = "km";
                        WeightSmallUnitString = "kg";
                        WeightUnitStringTonne = "Tonne";
                        SmallWeightString = "kg";
                        CubicString = "m³";
                        SmallDensityUnitString = "kg/m³";
                        AreaString = "m²";
                        AccelerationString = "m/s²";
                        TonString = "tonne";
                        MineralWeightUnitForGold = "g";
                        break;
                }

                m_Unit = value;
            }

        }
        // ********************************************************************

        public bool BasicSetup
        {
            get { return m_BasicSetup; }
            set
            {
                // Acts only on a change. Switching basic setup off leaves both easy options as
                // they were.
                if (value != m_BasicSetup)
                {
                    m_BasicSetup = value;
                    if (value)
                    {
                        // both advanced options off if basicsetup selected
                        UseEasyAvailability = true;
                        UseEasyShiftScheduling = true;
                    }
                }
            }

        }
        // ********************************************************************
        public int WorkTimeDistributionType
        {
            get { return m_WorkTimeDistributionType; }
            set
            {
                // Only negative values are refused; there is no upper bound.
                if (value < 0)
                    throw (new Exception("Work time distribution index must be 0 or above!"));

                m_WorkTimeDistributionType = value;
            }

        }

        // ********************************************************************
        public double FactorKilos2Tonnes
        {
            get
            {
                // A plain factor with no rounding, so it can differ slightly from
                // Convert2TonneFromKilos. For 5000 kg it gives 5.5115, while the method returns
                // 5.51.
                switch (m_Unit)
                {
                    case UnitEnum.Metric:
                        return 0.001;
                    case UnitEnum.Imperial:
                        return 0.0011023;
                    default:
                        return 0;
                }
            }
        }
        // ********************************************************************
        public double FactorCostPerMeterToCostPerDistance
        {
            get
            {
                // Imperial uses 3.281 rather than the 3.280839895 used by the distance
                // conversions. A cost of 10 per meter becomes about 3.05 per foot.
                switch (m_Unit)
                {
                    case UnitEnum.Metric:
                        return 1;
                    case UnitEnum.Imperial:
                        return 1 / 3.281;
                    default:
                        return 0;
                }
            }
        }

        // ********************************************************************
        public double FactorCostPerDistanceToCostPerMeter
        {
            get
            {
                // Reciprocal of the factor above: a cost of 3.05 per foot gives about 10.01 per
                // meter.
                switch (m_Unit)
                {
                    case UnitEnum.Metric:
                        return 1;
                    case UnitEnum.Imperial:
                        return 3.281;
                    default:
                        return 0;
                }
            }
        }


        // ********************************************************************
        public double FactorMetricTonneToTonne
        {
            get
            {
                // Uses the same 1.1023 factor as Convert2TonneDistanceFromMetricTonneKm and the
                // Imperial tonne conversions.
                switch (m_Unit)
                {
                    case UnitEnum.Metric:
                        return 1;
                    case UnitEnum.Imperial:
                        return 1.1023;
                    default:
                        return 0;
                }
            }
        }


        /// <summary>
        /// This is just an id for the UI to figure out what the selected simulationType was instead of keep on loading the file all the time
        /// </summary>
        public ActivityTypeEnum SimulationType
        {
            get
            {
                // Not written by GetObjectData, so after every load this is ActivityTypeEnum.Any.
                return simulationType;
            }
            set
            {
                simulationType = value;
            }
        }

        #endregion
    
    }
}
