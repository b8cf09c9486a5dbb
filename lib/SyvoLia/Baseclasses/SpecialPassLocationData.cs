using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SyvoLia.Baseclasses.OldFormat;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Specific class for holding information needed for special passes
    /// </summary>
    [Serializable()]
    public class SpecialPassLocationData : LocationData, ISerializable, ILoadingTransportStatistics
    {
        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public SpecialPassLocationData() : base(LocationTypeEnum.BTP)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.SpecialPass;
            loadingAndTransportActivity.LTInfo[0, 0].TransportMethod = TransportMethodEnum.Truck;
            loadingAndTransportActivity.LTInfo[0, 1].TransportMethod = TransportMethodEnum.Truck;
            loadingAndTransportActivity.LTInfo[1, 0].TransportMethod = TransportMethodEnum.Truck;
            loadingAndTransportActivity.LTInfo[1, 1].TransportMethod = TransportMethodEnum.Truck;
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
            MaximumCapacityKilo = 100000;
        }
        /// <summary>
        /// Constructor used at deserialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SpecialPassLocationData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            AllowNoRock();
            LocationSpecificType = LocationEnum.SpecialPass;
            int version = info.GetInt32("gsplVersion");
            switch (version)
            {
                case 3:
                case 4:
                    object tempObject = info.GetValue("gsplLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    numberOfPasses = info.GetInt32("gsplPasses");
                    fillRateInKilosPerHour = (DistributionInfoList)info.GetValue("gsplFillRate", typeof(DistributionInfoList));
                    FillOrder = (int[])info.GetValue("gsplFillOrder", typeof(int[]));
                    Dependencies = new List<int>[numberOfPasses];
                    if (version == 3)
                    {
                        Area = info.GetInt32("gsplMineArea");
                    }
                    if (MaximumCapacityKilo < 0)
                    {
                        MaximumCapacityKilo = 100000;
                    }
                    availability = info.GetInt32("gsplAvail");
                    topFillrate = info.GetInt32("splTopFill");
                    topFillRateDurationSeconds = info.GetInt32("splTopFillDuration");
                    averageTimeBetweenTopFill = info.GetDouble("splTopFillInterval");
                    MaintainAverageProduction = info.GetBoolean("splMProd");
                    productionIntervalInSeconds = info.GetInt32("splFillInterval");
                    RockToProduce = (RockProfile)info.GetValue("splRock2Prod", typeof(RockProfile));
                    AlwaysProduce = info.GetBoolean("splAlwaysProd");
                    ProduceDates = (DateTime[])info.GetValue("splProducePeriod", typeof(DateTime[]));
                    AlwaysTransport = info.GetBoolean("splTrnspAlways");
                    TransportDates = (DateTime[])info.GetValue("splTrnspPeriod", typeof(DateTime[]));
                    try
                    {
                        ExtraBufferLocationID = info.GetInt32("splExtraBufferID");
                        MustCompleteAutomaticEmpty = info.GetBoolean("splCompAutoEmpty");
                        AutomaticEmptyTimeScheduleData = (TimeSchedule)info.GetValue("gsplAutoEmpty", typeof(TimeSchedule));
                        minimumAllowedAmountToLoad = info.GetDouble("gsplMinAmount");
                        ExtraLoadingTimeInSeconds = info.GetInt32("grExtraLT");
                        MaxDatePriority = info.GetInt32("gsplMaxDatePrio");
                        MaxPriority = info.GetInt32("gsplMaxPrio");
                        EnableLoadingTransportFrequentyStatistics = info.GetBoolean("UseLTStat");
                        amountAtStartInKilos = info.GetInt64("gsplAmAtStart");
                        if (LayoutData.SaveOutputData)
                        {
                            StatisticPeriodicFreeAmountKilos = (List<double>)info.GetValue("gspPFA", typeof(List<double>));
                            StatisticsAutoEmptyAmount = (List<long>)info.GetValue("gspAEA", typeof(List<long>));
                        }
                    }
                    catch
                    {
                    }
                    break;
                case 5:
                    tempObject = info.GetValue("gsplLoadTransport", typeof(ActivityOldFormat));
                    loadingAndTransportActivity = ((ActivityOldFormat)tempObject).ConvertToNewFormat();
                    numberOfPasses = info.GetInt32("gsplPasses");
                    fillRateInKilosPerHour = (DistributionInfoList)info.GetValue("gsplFillRate", typeof(DistributionInfoList));
                    FillOrder = (int[])info.GetValue("gsplFillOrder", typeof(int[]));
                    Dependencies = (List<int>[])info.GetValue("D", typeof(List<int>[]));
                    if (MaximumCapacityKilo < 0)
                    {
                        MaximumCapacityKilo = 100000;
                    }
                    availability = info.GetInt32("gsplAvail");
                    topFillrate = info.GetInt32("splTopFill");
                    topFillRateDurationSeconds = info.GetInt32("splTopFillDuration");
                    averageTimeBetweenTopFill = info.GetDouble("splTopFillInterval");
                    MaintainAverageProduction = info.GetBoolean("splMProd");
                    productionIntervalInSeconds = info.GetInt32("splFillInterval");
                    RockToProduce = (RockProfile)info.GetValue("splRock2Prod", typeof(RockProfile));
                    AlwaysProduce = info.GetBoolean("splAlwaysProd");
                    ProduceDates = (DateTime[])info.GetValue("splProducePeriod", typeof(DateTime[]));
                    AlwaysTransport = info.GetBoolean("splTrnspAlways");
                    TransportDates = (DateTime[])info.GetValue("splTrnspPeriod", typeof(DateTime[]));
                    automaticEmptyList = (List<AutomaticEmptyObject>)info.GetValue("AEL", typeof(List<AutomaticEmptyObject>));
                    try
                    {
                        ExtraBufferLocationID = info.GetInt32("splExtraBufferID");
                        MustCompleteAutomaticEmpty = info.GetBoolean("splCompAutoEmpty");
                        AutomaticEmptyTimeScheduleData = (TimeSchedule)info.GetValue("gsplAutoEmpty", typeof(TimeSchedule));
                        minimumAllowedAmountToLoad = info.GetDouble("gsplMinAmount");
                        ExtraLoadingTimeInSeconds = info.GetInt32("grExtraLT");
                        MaxDatePriority = info.GetInt32("gsplMaxDatePrio");
                        MaxPriority = info.GetInt32("gsplMaxPrio");
                        EnableLoadingTransportFrequentyStatistics = info.GetBoolean("UseLTStat");
                        amountAtStartInKilos = info.GetInt64("gsplAmAtStart");
                        if (LayoutData.SaveOutputData)
                        {
                            StatisticPeriodicFreeAmountKilos = (List<double>)info.GetValue("gspPFA", typeof(List<double>));
                            StatisticsAutoEmptyAmount = (List<long>)info.GetValue("gspAEA", typeof(List<long>));
                        }
                    }
                    catch
                    {
                    }
                    break;
                case 6:
                    loadingAndTransportActivity = (Activity)info.GetValue("gsplLoadTransport", typeof(Activity));
                    numberOfPasses = info.GetInt32("NOP");
                    fillRateInKilosPerHour = (DistributionInfoList)info.GetValue("FR", typeof(DistributionInfoList));
                    FillOrder = (int[])info.GetValue("FO", typeof(int[]));
                    Dependencies = (List<int>[])info.GetValue("D", typeof(List<int>[]));
                    if (MaximumCapacityKilo < 0)
                    {
                        MaximumCapacityKilo = 100000;
                    }
                    availability = info.GetInt32("A");
                    topFillrate = info.GetInt32("TF");
                    topFillRateDurationSeconds = info.GetInt32("TFD");
                    averageTimeBetweenTopFill = info.GetDouble("TFI");
                    MaintainAverageProduction = info.GetBoolean("MAP");
                    productionIntervalInSeconds = info.GetInt32("FI");
                    RockToProduce = (RockProfile)info.GetValue("RTP", typeof(RockProfile));
                    AlwaysProduce = info.GetBoolean("AP");
                    ProduceDates = (DateTime[])info.GetValue("PP", typeof(DateTime[]));
                    AlwaysTransport = info.GetBoolean("TA");
                    TransportDates = (DateTime[])info.GetValue("TP", typeof(DateTime[]));
                    automaticEmptyList = (List<AutomaticEmptyObject>)info.GetValue("AEL", typeof(List<AutomaticEmptyObject>));
                    try
                    {
                        ExtraBufferLocationID = info.GetInt32("EBID");
                        MustCompleteAutomaticEmpty = info.GetBoolean("MCAE");
                        AutomaticEmptyTimeScheduleData = (TimeSchedule)info.GetValue("AETS", typeof(TimeSchedule));
                        minimumAllowedAmountToLoad = info.GetDouble("MATL");
                        ExtraLoadingTimeInSeconds = info.GetInt32("ELT");
                        MaxDatePriority = info.GetInt32("MDP");
                        MaxPriority = info.GetInt32("MP");
                        EnableLoadingTransportFrequentyStatistics = info.GetBoolean("ULTS");
                        amountAtStartInKilos = info.GetInt64("AAS");
                        if (LayoutData.SaveOutputData)
                        {
                            StatisticPeriodicFreeAmountKilos = (List<double>)info.GetValue("gspPFA", typeof(List<double>));
                            StatisticsAutoEmptyAmount = (List<long>)info.GetValue("gspAEA", typeof(List<long>));
                        }
                    }
                    catch
                    {
                    }
                    break;
                default:
                    throw new Exception("Not supported version for graphic special pass location class!");
            }
        }
        #endregion constructors

        #region serialization
        /// <summary>
        /// Serialization method needed for ISerializable
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("gsplVersion", 6);
            info.AddValue("NOP", numberOfPasses);
            info.AddValue("FR", fillRateInKilosPerHour);
            info.AddValue("FO", FillOrder);
            info.AddValue("D", Dependencies);
            info.AddValue("gsplLoadTransport", LoadingAndTransportActivity);
            info.AddValue("A", availability);
            info.AddValue("TF", topFillrate);
            info.AddValue("TFD", topFillRateDurationSeconds);
            info.AddValue("TFI", averageTimeBetweenTopFill);
            info.AddValue("MAP", MaintainAverageProduction);
            info.AddValue("FI", productionIntervalInSeconds);
            info.AddValue("RTP", RockToProduce);
            info.AddValue("AP", AlwaysProduce);
            info.AddValue("PP", ProduceDates);
            info.AddValue("TA", AlwaysTransport);
            info.AddValue("TP", TransportDates);
            info.AddValue("AEL", automaticEmptyList);
            info.AddValue("EBID", ExtraBufferLocationID);
            info.AddValue("MCAE", MustCompleteAutomaticEmpty);
            info.AddValue("AETS", AutomaticEmptyTimeScheduleData);
            info.AddValue("MATL", minimumAllowedAmountToLoad);
            info.AddValue("ELT", ExtraLoadingTimeInSeconds);
            info.AddValue("MDP", MaxDatePriority);
            info.AddValue("MP", MaxPriority);
            info.AddValue("ULTS", EnableLoadingTransportFrequentyStatistics);
            info.AddValue("AAS", amountAtStartInKilos);
            if (LayoutData.SaveOutputData)
            {
                info.AddValue("gspPFA", StatisticPeriodicFreeAmountKilos);
                info.AddValue("gspAEA", StatisticsAutoEmptyAmount);
            }
        }
        #endregion serialization

        #region GeneralVariables
        int topFillrate = 0;
        int topFillRateDurationSeconds = 0;
        List<AutomaticEmptyObject> automaticEmptyList = null;
        double minimumAllowedAmountToLoad = 0;

        /// <summary>
        /// The rock to produce if produce is used
        /// </summary>
        public RockProfile RockToProduce = null;
        /// <summary>
        /// True if this location requirement is to be done before an automatic empty is performed.
        /// False if it doesn't matter what is done first
        /// </summary>
        public bool MustCompleteAutomaticEmpty = false;
        /// <summary>
        /// True if always should produce
        /// </summary>
        public bool AlwaysProduce = true;
        /// <summary>
        /// True if always should transport
        /// </summary>
        public bool AlwaysTransport = true;
        /// <summary>
        /// True if average production is to be maintained
        /// </summary>
        public bool MaintainAverageProduction = true;
        /// <summary>
        /// The time schedule for the the automatic empty
        /// </summary>
        public TimeSchedule AutomaticEmptyTimeScheduleData = new TimeSchedule();
        /// <summary>
        /// id to location to fill the rock to after an automatic empty
        /// </summary>
        public int ExtraBufferLocationID = -1;
        /// <summary>
        /// Extra loading times after each activity
        /// </summary>
        public int ExtraLoadingTimeInSeconds = 0;
        long amountAtStartInKilos = 0;
        /// <summary>
        /// The max priority if both the location has time and allowed number of substitutions (to other location)
        /// </summary>
        public int MaxDatePriority = 100;
        /// <summary>
        /// The max priority if location has time to empty
        /// </summary>
        public int MaxPriority = 100;
        #endregion GeneralVariables

        #region onlyWeekly
        /// <summary>
        /// Order in which the passes are to be filled
        /// </summary>
        public int[] FillOrder = new int[1];

        /// <summary>
        /// The production good days
        /// </summary>
        public DateTime[] ProduceDates = new DateTime[2];
        /// <summary>
        /// The transport good days
        /// </summary>
        public DateTime[] TransportDates = new DateTime[2];

        /// <summary>
        /// Amount of kilos to statistic production. Every element equals one production. Length discribes number of productions.
        /// </summary>
        public List<double> StatisticPeriodicFreeAmountKilos = null;
        /// <summary>
        /// Amount of kilos to statistic every automatic empty. Every element equals one automatic empty. Length discribes number of automatic emptys
        /// </summary>
        public List<long> StatisticsAutoEmptyAmount = null;
        #endregion onlyWeekly

        #region SpecialPass
        int numberOfPasses = 1;
        DistributionInfoList fillRateInKilosPerHour = new DistributionInfoList(ValueBasisEnum.AsSet, false);

        /// <summary>
        /// Tells what other passes this will handle (the passes pointed out)
        /// </summary>
        public List<int>[] Dependencies = new List<int>[1];
        Activity loadingAndTransportActivity = new Activity(ActivityTypeEnum.LoadingTransport, false, Guid.Empty);
        int availability = 100;
        double averageTimeBetweenTopFill = 7 * 24 * 60 * 60;
        int productionIntervalInSeconds = 300;

        /// <summary>
        /// True if loading transport statistics shall be made
        /// </summary>
        public bool EnableLoadingTransportFrequentyStatistics = false;
        #endregion SpecialPass

        #region properties
        /// <summary>
        /// The number of passes the special pass object will fill
        /// </summary>
        public int NumberOfPasses
        {
            get { return numberOfPasses; }
            set
            {
                if (value <= 0)
                {
                    throw new Exception("Number of passes must be above 0!");
                }
                int length = value;
                if (numberOfPasses < value) //grows
                {
                    length = numberOfPasses;
                }
                if (numberOfPasses > value) //shrinks
                {
                    for (int i = 0; i < numberOfPasses; i++)
                    {
                        if (Dependencies[i] != null)
                        {
                            for (int j = 0; Dependencies[i] != null && j < Dependencies[i].Count; j++)
                            {
                                if (Dependencies[i][j] >= value)
                                {
                                    Dependencies[i].RemoveAt(j--);
                                }
                                if (Dependencies[i].Count == 0)
                                {
                                    Dependencies[i] = null;
                                }
                            }
                        }
                    }
                }
                int[] tempArray = new int[value];
                Array.Copy(FillOrder, 0, tempArray, 0, length);
                FillOrder = tempArray;
                if (length < value)
                {
                    for (int i = length; i < value; i++)
                    {
                        FillOrder[i] = i;
                    }
                }
                List<int>[] tempList = new List<int>[value];
                Array.Copy(Dependencies, 0, tempList, 0, length);
                Dependencies = tempList;
                numberOfPasses = value;
            }
        }
        /// <summary>
        /// The distribution information as set in the choosen unit or as speed (in change to other locations)
        /// </summary>
        public DistributionInfoList FillRateInKilosPerHour
        {
            get { return fillRateInKilosPerHour; }
            set { fillRateInKilosPerHour = value; }
        }

        /// <summary>
        /// Top fill rate
        /// </summary>
        public int TopFillrate
        {
            get { return topFillrate; }
            set
            {
                if (value < 0)
                {
                    throw new Exception("Top fill rate must be 0 or above!");
                }
                topFillrate = value;
            }
        }
        /// <summary>
        /// The number of seconds the top fill is done
        /// </summary>
        public int TopFillRateDurationSeconds
        {
            get { return topFillRateDurationSeconds; }
            set
            {
                if (value < 0)
                {
                    throw new Exception("Top fill rate duration must be 0 or above!");
                }
                topFillRateDurationSeconds = value;
            }
        }
        /// <summary>
        /// Average number of seconds between top fill
        /// </summary>
        public double AverageTimeBetweenTopFill
        {
            get { return averageTimeBetweenTopFill; }
            set
            {
                averageTimeBetweenTopFill = value;
            }
        }
        /// <summary>
        /// Number of seconds between each production fill
        /// </summary>
        public int ProductionIntervalInSeconds
        {
            get { return productionIntervalInSeconds; }
            set
            {
                if (value <= 0)
                {
                    throw new Exception("Intervals between production fills must be greater than 0 for special pass location!");
                }
                productionIntervalInSeconds = value;
            }
        }
        /// <summary>
        /// list of automatic empty objects
        /// </summary>
        public List<AutomaticEmptyObject> AutomaticEmptyList
        {
            get { return automaticEmptyList; }
            set { automaticEmptyList = value; }
        }
        /// <summary>
        /// The minimum amount to fill at loading if less than the object will wait to be greater
        /// </summary>
        public double MinimumAllowedAmountToLoad
        {
            get { return minimumAllowedAmountToLoad; }
            set
            {
                if (value < 0)
                {
                    throw new Exception("Minimum amount to fill must be 0 or above!");
                }
                minimumAllowedAmountToLoad = value;
            }
        }
        /// <summary>
        /// Amount in kilos at start
        /// </summary>
        public long AmountAtStartInKilos
        {
            get { return amountAtStartInKilos; }
            set
            {
                if (value < 0)
                {
                    throw new Exception("The amount at start must be 0 or above!");
                }
                amountAtStartInKilos = value;
            }
        }
        /// <summary>
        /// The loading and transport activity for this object
        /// </summary>
        public Activity LoadingAndTransportActivity
        {
            get
            {
                return loadingAndTransportActivity;
            }
        }
        /// <summary>
        /// Returns the allowed transport methods
        /// </summary>
        public override TransportMethodEnum[] AllowedTransportMethods
        {
            get { return new TransportMethodEnum[] { TransportMethodEnum.Truck }; }
        }
        /// <summary>
        /// Availability time for this object
        /// </summary>
        public int Availability
        {
            get { return availability; }
            set
            {
                if (value <= 0 || value > 100)
                {
                    throw new Exception("Availability must be above 0 and 100 or below!");
                }
                availability = value;
            }
        }
        #endregion properties

        #region methods

        /// <summary>
        /// Sets the priority order of loading for the special pass
        /// </summary>
        /// <param name="order">Array of pass numbers where order[0] shall be the first pass to load</param>
        public void SetFillOrder(int[] order)
        {
            if (order.Length != numberOfPasses)
            {
                throw new Exception("Fill order length must be the same as number of passes!");
            }
            FillOrder = order;
        }
        /// <summary>
        /// Returns the priority order of the passes
        /// </summary>
        /// <returns>An array of passnumbers, array[0] is the first pass to be filled</returns>
        public int[] GetFillOrder()
        {
            return FillOrder;
        }
        /// <summary>
        /// Returns the list of passes which follows the given pass
        /// </summary>
        /// <param name="passNr">The pass to get following from, must be 0 based</param>
        /// <returns></returns>
        public List<int> GetDependencies(int passNr)
        {
            return Dependencies[passNr];
        }
        /// <summary>
        /// Sets the list of passes which follows the given pass
        /// </summary>
        /// <param name="passNr">The pass to set following for, must be 0 based</param>
        /// <param name="dependencies">The list containing the passes the given pass handles (after the former)</param>
        public void SetDependencies(int passNr, List<int> dependencies)
        {
            if (dependencies != null)
            {
                int i, j;
                int passNrBeingChecked = 0;
                for (i = 0; i < dependencies.Count; i++)
                {
                    passNrBeingChecked = dependencies[i];
                    for (j = i + 1; j < dependencies.Count && dependencies[j] != passNrBeingChecked; j++) ;
                    if (j < dependencies.Count || passNrBeingChecked == passNr) //a pass occurs twice or points to itself
                    {
                        throw new Exception("The dependency must point to unique pass numbers and not to itself!");
                    }
                }
            }
            Dependencies[passNr] = dependencies;
        }
        /// <summary>
        /// Verification to see that object is ready to be used. If all the relevant information is OK, it returns true.
        /// Otherwise false and the variable error will contain the error message.
        /// </summary>
        /// <param name="layout"></param>
        /// <param name="checkedCycles"></param>
        /// <param name="LocationRequirements"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public override bool Verify(LayoutData layout, ref ActivityCycleList checkedCycles, ref List<LocationRequirementInfo> LocationRequirements, out string error)
        {
            bool ok = base.Verify(layout, ref checkedCycles, ref LocationRequirements, out error);
            if (ok)
            {
                if (LoadingAndTransportActivity.Verify(LoadingTransportModeEnum.None, out error))
                {
                    int i;
                    int j1 = 0;
                    for (; j1 < NumberOfPasses; j1++)
                    {
                        var passNr = FillOrder[j1];
                        for (i = j1 + 1; i < numberOfPasses && (FillOrder[i] >= 0 && FillOrder[i] < numberOfPasses && FillOrder[i] != passNr); i++) ;
                        if (i < numberOfPasses || passNr < 0 || passNr >= numberOfPasses)
                        {
                            error += "Fill order must contain a valid pass number and a unique pass number!\n";
                        }
                    }
                    j1 = 0;
                    for (; j1 < numberOfPasses; j1++)
                    {
                        if (Dependencies[j1] != null)
                        {
                            for (i = 0; i < Dependencies[j1].Count; i++)
                            {
                                var passNr = Dependencies[j1][i];
                                if (passNr < 0 || passNr >= numberOfPasses || passNr == j1)
                                {
                                    error += "The dependencies is out of range (0-index) or pointing on itself!\n";
                                }
                            }
                        }
                    }
                }
            }
            if (error == "")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Updates transport destination if changed
        /// </summary>
        /// <param name="fromID"></param>
        /// <param name="toID"></param>
        public override void UpdateTransportDestinations(int fromID, int toID)
        {
            base.UpdateTransportDestinations(fromID, toID);
            if (LoadingAndTransportActivity != null)
            {
                for (int i = 0; i < Activity.Alternatives; i++)
                {
                    if (LoadingAndTransportActivity.LTInfo[i, 0].TransportDestinationID == fromID)
                    {
                        LoadingAndTransportActivity.LTInfo[i, 0].TransportDestinationID = toID;
                    }
                    if (LoadingAndTransportActivity.LTInfo[i, 1].TransportDestinationID == fromID)
                    {
                        LoadingAndTransportActivity.LTInfo[i, 1].TransportDestinationID = toID;
                    }
                }
            }
        }
        /// <summary>
        /// Updates removed location
        /// </summary>
        /// <param name="loc2Remove"></param>
        public override void ObjectRemoved(LocationData loc2Remove)
        {
            base.ObjectRemoved(loc2Remove);
            if (loadingAndTransportActivity != null)
            {
                loadingAndTransportActivity.ObjectRemoved(loc2Remove);
            }
        }
        /// <summary>
        /// Used when switching between time and speed as way to set fill rate
        /// </summary>
        public override void RemoveUseFaceProfiles()
        {
            loadingAndTransportActivity.ActivityTimes.RemoveUseFaceProfiles();
            loadingAndTransportActivity.ActivityTimeBasis = Activity.ActivityTimeTypeEnum.AsSet;
        }

        /// <summary>
        /// Updates the distribution info lists to new index
        /// </summary>
        /// <param name="newIndex"></param>
        void GlobalSettings_WorkTimeTypeChangedEvent(int newIndex)
        {
            DistributionInfo tempDistInfo = new DistributionInfo((DistributionInfo.DistributionEnum)newIndex);
            fillRateInKilosPerHour.SetDistributionType(tempDistInfo, true);
        }
        #endregion methods
    }
}
