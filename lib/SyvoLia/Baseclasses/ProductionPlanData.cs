/*
 * Holds a production plan: the rock types it covers, a date range split into report intervals of a
 * chosen length with per-rock-type amounts, weekday flags, date exceptions and an optional list of
 * production periods. Each IntervalInfo in ProductionPlanAmounts carries a Production list indexed
 * in step with RockTypesInProductionPlan, and the methods that add or remove a rock type add or
 * remove the same index in each interval. ModifyPeriod fills the interval list with
 * boundary-aligned intervals between two dates and reuses those already starting on a boundary.
 * SetProductionPeriod, interval length changes and SetProductionDataForPeriod all rebuild through
 * it. Serialization writes version 4 and reads versions 2 to 4, converting older date exceptions
 * once deserialization completes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class ProductionPlanData : ISerializable
    {
        /// <summary>
        /// The public constructor and every readable serialized version end with this set to true.
        /// </summary>
        public bool Enabled;
        /// <summary>
        /// When false, Verify requires at least one entry in ProduceOnlyThesePeriods.
        /// </summary>
        public bool AlwaysRun = true;

        public enum ActionAtEndOfPlanEnum
        {
            DoNothing,
            Unlimited,
            AsLastPeriod,
        }

        /// <summary>
        /// Null until AddProductionPeriod creates it or deserialization sets it; GetAllPeriods,
        /// NumberOfPeriods and Clear treat null as empty.
        /// </summary>
        public List<ProductionPeriod> ProduceOnlyThesePeriods;

        public bool ProduceEasyRockTypes = true;
        /// <summary>
        /// AddRockType(RockTypeEnum) matches an entry of that type with an empty GUID,
        /// AddRockType(Guid) matches by GUID, and UpdateRockProfiles skips entries whose GUID is
        /// empty.
        /// </summary>
        public List<RockTypeInfo> RockTypesInProductionPlan;

        // this is list with RockTypesInProductionPlan + Production + DailyProduction
        public List<IntervalInfo> ProductionPlanAmounts;

        /// <summary>
        /// Unit of each interval in ProductionPlanAmounts; changing it through IntervalLength
        /// rebuilds that list.
        /// </summary>
        ReportLengthEnum intervalLength = ReportLengthEnum.OneMonth;

        /// <summary>
        /// The public constructor replaces both dates with day 1 of the current month and day 1 of
        /// the next. The end date is exclusive: ModifyPeriod and PeriodsBetweenStartAndEnd loop
        /// only while a start is before it.
        /// </summary>
        private DateTime startdate = DateTime.Today;
        private DateTime enddate = DateTime.Today.AddDays(1);
        /// <summary>
        /// The public constructor sets all seven to true, and deserialization replaces the whole
        /// array.
        /// </summary>
        public bool[] WeekdaysToUse = new bool[7];      // Default all days are set to false
        
        private double chansToCancelTurn = 0;

        public bool ClearRequestAmountEachPeriod = false;
        public ActionAtEndOfPlanEnum ActionAtEndOfPlan = ActionAtEndOfPlanEnum.DoNothing;
        /// <summary>
        /// If true the last day in the interval is not in production request
        /// So the mine is stopped last day, but is running on weekends if scheduled.
        /// </summary>
        public bool DoNotProduceAtLastDayInInterval = false;
        public bool ProduceAllFirstDay = false;

        /// <summary>
        /// Verify skips the exception checks while this is null; for versions 2 and 3
        /// AfterDeserialization fills it from the old format.
        /// </summary>
        public ExceptionInfoList DateExceptions = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProductionPlanData()
        {
            // ProductionPlanAmounts is still null here, so AddRockType only builds the rock list,
            // with Ore at index 0 and Waste at index 1, and adds no amounts.
            AddRockType(RockTypeEnum.Ore);
            AddRockType(RockTypeEnum.Waste);

            // Moves today back to day 1 of its month: on day 17, Day - 1 is 16, and subtracting 16
            // days lands on day 1. The end is one month later, so a new plan covers one whole
            // month.
            startdate = startdate.AddDays(-(startdate.Day - 1));
            enddate = startdate.AddMonths(1);

            // The 2 matches the two rock types just added; ModifyPeriod passes the rock type count
            // in this same position.
            IntervalInfo temphard = new IntervalInfo(startdate, enddate, 2);

            ProductionPlanAmounts = new List<IntervalInfo>();
            ProductionPlanAmounts.Add(temphard);

            for (int i = 0; i < WeekdaysToUse.Length; ++i)
            {
                WeekdaysToUse[i] = true;
            }

            this.Enabled = true;
        }

        /// <summary>
        /// Field initializers have already run, so anything a case leaves unread keeps its initial
        /// value. Version 2 leaves ProduceAllFirstDay false and reads DNPLD only if present, while
        /// version 3 requires both. A version outside 1 to 4 matches no case and leaves every field
        /// at its initial value, with the rock and amount lists null. A missing version key makes
        /// GetInt32 throw.
        /// </summary>
        protected ProductionPlanData(SerializationInfo info, StreamingContext context)
        {
            int startVersion = info.GetInt32("gppVersion");
            switch (startVersion)
            {
                case 1: // old unsupported
                    throw new Exception("You are running too old version to be able to upgrade to this version");

                case 2:
                    Enabled = info.GetBoolean("gppEN");
                    AlwaysRun = info.GetBoolean("gppAR");

                    ProduceEasyRockTypes = info.GetBoolean("gppPERT");
                    chansToCancelTurn = info.GetDouble("gppCCT");
                    RockTypesInProductionPlan = (List<RockTypeInfo>)info.GetValue("gppRTIPP", typeof(List<RockTypeInfo>));
                    ProductionPlanAmounts = (List<IntervalInfo>)info.GetValue("gppPPD", typeof(List<IntervalInfo>));
                    intervalLength = (ReportLengthEnum)info.GetValue("gppIL", typeof(ReportLengthEnum));

                    startdate = info.GetDateTime("gppSD");
                    enddate = info.GetDateTime("gppED");
                    WeekdaysToUse = (bool[])info.GetValue("gppWD", typeof(bool[]));

                    // Versions 2 and 3 store date exceptions in an older list type. It is parked
                    // in tempObject and converted in AfterDeserialization, since objects nested in
                    // the graph may not be fully populated until deserialization completes.
                    tempObject = (OldFormat.ExceptionInfoListOldFormat)info.GetValue("gppDEx", typeof(OldFormat.ExceptionInfoListOldFormat));

                    ClearRequestAmountEachPeriod = info.GetBoolean("gppClear");

                    ProduceOnlyThesePeriods = (List<ProductionPeriod>)info.GetValue("gppPOTP", typeof(List<ProductionPeriod>));
                    ActionAtEndOfPlan = (ActionAtEndOfPlanEnum)info.GetValue("gppAEOP", typeof(ActionAtEndOfPlanEnum));
                    // Version 2 records may lack this key; GetBoolean then throws, and the empty
                    // catch leaves the field false.
                    try
                    {
                        DoNotProduceAtLastDayInInterval = info.GetBoolean("gppDNPLD");
                    }
                    catch
                    { }

                    // Enabled ends up true whatever value was stored under gppEN.
                    Enabled = true;
                    break;
                
                case 3:
                    Enabled = info.GetBoolean("gppEN");
                    AlwaysRun = info.GetBoolean("gppAR");

                    ProduceEasyRockTypes = info.GetBoolean("gppPERT");
                    chansToCancelTurn = info.GetDouble("gppCCT");
                    RockTypesInProductionPlan = (List<RockTypeInfo>)info.GetValue("gppRTIPP", typeof(List<RockTypeInfo>));
                    ProductionPlanAmounts = (List<IntervalInfo>)info.GetValue("gppPPD", typeof(List<IntervalInfo>));
                    intervalLength = (ReportLengthEnum)info.GetValue("gppIL", typeof(ReportLengthEnum));

                    startdate = info.GetDateTime("gppSD");
                    enddate = info.GetDateTime("gppED");
                    WeekdaysToUse = (bool[])info.GetValue("gppWD", typeof(bool[]));

                    tempObject = (OldFormat.ExceptionInfoListOldFormat)info.GetValue("gppDEx", typeof(OldFormat.ExceptionInfoListOldFormat));

                    ClearRequestAmountEachPeriod = info.GetBoolean("gppClear");

                    ProduceOnlyThesePeriods = (List<ProductionPeriod>)info.GetValue("gppPOTP", typeof(List<ProductionPeriod>));
                    ActionAtEndOfPlan = (ActionAtEndOfPlanEnum)info.GetValue("gppAEOP", typeof(ActionAtEndOfPlanEnum));
                    DoNotProduceAtLastDayInInterval = info.GetBoolean("gppDNPLD");

                    ProduceAllFirstDay = info.GetBoolean("gppPAFD");

                    Enabled = true;
                    break;

                case 4:
                    Enabled = info.GetBoolean("EN");
                    AlwaysRun = info.GetBoolean("AR");

                    ProduceEasyRockTypes = info.GetBoolean("PERT");
                    chansToCancelTurn = info.GetDouble("CCT");
                    RockTypesInProductionPlan = (List<RockTypeInfo>)info.GetValue("RTIPP", typeof(List<RockTypeInfo>));
                    ProductionPlanAmounts = (List<IntervalInfo>)info.GetValue("PPD", typeof(List<IntervalInfo>));
                    intervalLength = (ReportLengthEnum)info.GetValue("IL", typeof(ReportLengthEnum));

                    startdate = info.GetDateTime("SD");
                    enddate = info.GetDateTime("ED");
                    WeekdaysToUse = (bool[])info.GetValue("WD", typeof(bool[]));

                    // Version 4 stores the current list type directly, so tempObject stays null
                    // and no conversion runs.
                    DateExceptions = (ExceptionInfoList)info.GetValue("DEx", typeof(ExceptionInfoList));

                    ClearRequestAmountEachPeriod = info.GetBoolean("Clear");

                    ProduceOnlyThesePeriods = (List<ProductionPeriod>)info.GetValue("POTP", typeof(List<ProductionPeriod>));
                    ActionAtEndOfPlan = (ActionAtEndOfPlanEnum)info.GetValue("AEOP", typeof(ActionAtEndOfPlanEnum));
                    DoNotProduceAtLastDayInInterval = info.GetBoolean("DNPLD");

                    ProduceAllFirstDay = info.GetBoolean("PAFD");

                    Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Always writes version 4 with the short keys read by case 4. The version is added outside
        /// the try, so if a later AddValue throws, the keys already written remain and the
        /// exception is not passed on.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("gppVersion", 4);

            try
            {
                info.AddValue("EN", Enabled);
                info.AddValue("AR", AlwaysRun);

                info.AddValue("PERT", ProduceEasyRockTypes);
                info.AddValue("CCT", chansToCancelTurn);
                info.AddValue("RTIPP", RockTypesInProductionPlan);
                info.AddValue("PPD", ProductionPlanAmounts);
                info.AddValue("IL", intervalLength);

                info.AddValue("SD", startdate);
                info.AddValue("ED", enddate);
                info.AddValue("WD", WeekdaysToUse);

                info.AddValue("DEx", DateExceptions);

                info.AddValue("Clear", ClearRequestAmountEachPeriod);

                info.AddValue("POTP", ProduceOnlyThesePeriods);
                info.AddValue("AEOP", ActionAtEndOfPlan);
                info.AddValue("DNPLD", DoNotProduceAtLastDayInInterval);

                info.AddValue("PAFD", ProduceAllFirstDay);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Holds the old-format date exception list between the serialization constructor and
        /// AfterDeserialization; it is null at all other times.
        /// </summary>
        object tempObject;

        [OnDeserialized]
        void AfterDeserialization(StreamingContext context)
        {
            if (tempObject != null)
            {
                System.Collections.ArrayList tempList = (System.Collections.ArrayList)tempObject;
                DateExceptions = new ExceptionInfoList();
                for (int i = 0; i < tempList.Count; ++i)
                {
                    DateExceptions.Add((ExceptionInfo)tempList[i]);
                }
                tempObject = null;
            }
        }

        /// <summary>
        /// Drops rock types whose GUID is no longer found in the profile list and removes the same
        /// index from every interval's Production to keep them aligned; entries with an empty GUID
        /// are kept. After a removal, i is decremented so the element that shifted into slot i is
        /// checked next. For example, with three types and the one at index 1 missing, it is
        /// removed, i becomes 0, and the loop increment then examines the former index 2 at index
        /// 1.
        /// </summary>
        public void UpdateRockProfiles(RockProfileList list)
        {
            RockProfile rock = null;
            if (RockTypesInProductionPlan != null)
            {
                for (int i = 0; i < RockTypesInProductionPlan.Count; i++)
                {
                    if (!RockTypesInProductionPlan[i].RockTypeGUID.Equals(Guid.Empty))
                    {
                        rock = list.FindProfile(RockTypesInProductionPlan[i].RockTypeGUID);
                        if (rock == null)
                        {
                            RockTypesInProductionPlan.RemoveAt(i);
                            for (int j = 0; j < ProductionPlanAmounts.Count; j++)
                            {
                                ProductionPlanAmounts[j].Production.RemoveAt(i);
                            }
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clear all data needed for UG production scheduling
        /// </summary>
        public void Clear()
        {
            // Only the period list is emptied; rock types, intervals, amounts and dates are kept.
            if (ProduceOnlyThesePeriods != null)
            {
                ProduceOnlyThesePeriods.Clear();
            }
        }
        public double ChansToCancelTurn
        {
            get
            {
                return chansToCancelTurn;
            }
            set
            {
                chansToCancelTurn = value;
            }
        }
        /// <summary>
        /// Returns a new array copy of the periods, or null rather than an empty array when the
        /// list was never created.
        /// </summary>
        public ProductionPeriod[] GetAllPeriods()
        {
            if (ProduceOnlyThesePeriods == null)
            {
                return null;
            }
            return ProduceOnlyThesePeriods.ToArray();
        }
        public int NumberOfPeriods
        {
            get
            {
                // A list that was never created counts as zero periods.
                if(ProduceOnlyThesePeriods == null)
                {
                    return 0;
                }
                return ProduceOnlyThesePeriods.Count;
            }
        }
        public void AddProductionPeriod(ProductionPeriod period)
        {
            // Creates the list on first use, so callers need not check for null before adding.
            if (ProduceOnlyThesePeriods == null)
            {
                ProduceOnlyThesePeriods = new List<ProductionPeriod>();
            }
            ProduceOnlyThesePeriods.Add(period);
        }
        public void RemoveProductionPeriodAt(int index)
        {
            // Needs the list to exist and the index to be in range; otherwise this throws.
            ProduceOnlyThesePeriods.RemoveAt(index);
        }
        /// <summary>
        /// Collects every problem into one string and fails if any was found. DateExceptions is
        /// sorted in place before its own Verify runs, so calling this also reorders that list.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
            if(AlwaysRun == false)
            {
                if (ProduceOnlyThesePeriods == null || ProduceOnlyThesePeriods.Count == 0)
                {
                    error += "When always run is not set, at least 1 period must exist!\n";
                }
            }

            if (DateExceptions != null)
            {
                DateExceptions.Sort();
                string exError;
                if (!DateExceptions.Verify(out exError))
                {
                    error += exError;
                }
            }

            if (error != "")
                return false;

            return true;
        }

        /// <summary>
        /// Adds a built-in rock type only if no entry has the same type with an empty GUID, so
        /// repeated calls add it once. The new type is appended at the end, and a 0 amount is
        /// appended to every interval so that Production indexes keep matching the rock list.
        /// </summary>
        private void AddRockType(RockTypeEnum rockType)
        {
            if (RockTypesInProductionPlan == null)
            {
                RockTypesInProductionPlan = new List<RockTypeInfo>();
            }

            int rockIndex = 0;
            while (rockIndex < RockTypesInProductionPlan.Count && (RockTypesInProductionPlan[rockIndex].RockType != rockType || !RockTypesInProductionPlan[rockIndex].RockTypeGUID.Equals(Guid.Empty)))
            {
                rockIndex++;
            }

            if (rockIndex >= RockTypesInProductionPlan.Count)
            {
                RockTypesInProductionPlan.Add(new RockTypeInfo(rockType));

                // Add rock type into production plan amounts also
                if (ProductionPlanAmounts != null)
                {
                    for (int i = 0; i < ProductionPlanAmounts.Count; i++)
                    {
                        ProductionPlanAmounts[i].Production.Add(0);
                    }
                }
            }
        }
        /// <summary>
        /// Like the built-in overload but matches on GUID alone; the new entry is built from the
        /// GUID and the profile list, and every interval gets a trailing 0 amount.
        /// </summary>
        public void AddRockType(Guid rockGUID, RockProfileList rockList)
        {
            if (RockTypesInProductionPlan == null)
            {
                RockTypesInProductionPlan = new List<RockTypeInfo>();
            }

            int rockIndex = 0;
            while (rockIndex < RockTypesInProductionPlan.Count && !RockTypesInProductionPlan[rockIndex].RockTypeGUID.Equals(rockGUID))
            {
                rockIndex++;
            }

            if (rockIndex >= RockTypesInProductionPlan.Count)
            {
                RockTypesInProductionPlan.Add(new RockTypeInfo(rockGUID, rockList));

                // Add rock type into production plan amounts also
                if (ProductionPlanAmounts != null)
                {
                    for (int i = 0; i < ProductionPlanAmounts.Count; i++)
                    {
                        ProductionPlanAmounts[i].Production.Add(0);
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing if the GUID is absent. Otherwise it removes that index from the rock list
        /// and from every interval's Production so the parallel indexing holds. Unlike
        /// UpdateRockProfiles, it expects both lists to exist.
        /// </summary>
        public void RemoveRockType(Guid rockGUID)
        {
            int rockIndex = 0;
            while (rockIndex < RockTypesInProductionPlan.Count && !RockTypesInProductionPlan[rockIndex].RockTypeGUID.Equals(rockGUID))
            {
                rockIndex++;
            }

            if (rockIndex < RockTypesInProductionPlan.Count)
            {
                RockTypesInProductionPlan.RemoveAt(rockIndex);
                // Remove rock type in production plan amounts also
                for (int i = 0; i < ProductionPlanAmounts.Count; i++)
                {
                    ProductionPlanAmounts[i].Production.RemoveAt(rockIndex);
                }
            }
        }

        /// <summary>
        /// Sets the new length first because ModifyPeriod reads intervalLength. It then discards
        /// every interval and its amounts and rebuilds the list from startdate to enddate.
        /// </summary>
        private void ConvertIntervalLength(ReportLengthEnum oldLength, ReportLengthEnum newLength)
        {
            intervalLength = newLength;

            // Modify list correctly
            if (ProductionPlanAmounts == null)
            {
                ProductionPlanAmounts = new List<IntervalInfo>();
            }
            else
                ProductionPlanAmounts.Clear();

            ModifyPeriod(startdate, enddate);
        }

        public DateTime Startdate
        {
            get
            {
                return startdate;
            }
        }
        public DateTime Enddate
        {
            get
            {
                return enddate;
            }
        }

        /// <summary>
        /// Stores the new range after cutting both dates to midnight. It returns true when the
        /// range grew, with an earlier start or later end, or moved to another month or year. Only
        /// growth rebuilds intervals, and ModifyPeriod only inserts, so narrowing the range leaves
        /// existing intervals outside it in place.
        /// </summary>
        public bool SetProductionPeriod(DateTime start, DateTime end)
        {
            TimeSpan timeOfDay = start.TimeOfDay;
            // Subtracting the full time of day, fractional seconds included, leaves midnight of
            // the same day.
            start = start.AddSeconds(-timeOfDay.TotalSeconds);
            end = (end.AddSeconds(-end.TimeOfDay.TotalSeconds));

            bool extensionOfPeriod = false;
            bool changeMonthOrYear = false;

            if (start < startdate)
            {
                extensionOfPeriod = true;
            }
            else if (start.Year != startdate.Year || start.Month != startdate.Month)
            {
                changeMonthOrYear = true;
            }
            if (end > enddate)
            {
                extensionOfPeriod = true;
            }
            else
            {
                // The end is exclusive, so the day before it is the last day of the new range;
                // that day's month and year are compared with the stored end's.
                DateTime temp = end.AddDays(-1);
                if (temp.Year != enddate.Year || temp.Month != enddate.Month)
                {
                    changeMonthOrYear = true;
                }
            }

            startdate = start;
            enddate = end;

            if (extensionOfPeriod)
            {
                ModifyPeriod(startdate, enddate);
            }
            

            return extensionOfPeriod || changeMonthOrYear;
        }

        /// <summary>
        /// Ensures ProductionPlanAmounts holds one interval for each boundary-aligned step from
        /// start to end. Existing intervals that start on the same boundary are kept with their
        /// amounts, and new ones are inserted where none do. This relies on the list being sorted
        /// by date.
        /// </summary>
        private void ModifyPeriod(DateTime start, DateTime end)
        {
            // Modify list correctly
            Int32 index = 0;
            IntervalInfo tempInfo = new IntervalInfo(DateTime.MinValue, DateTime.MinValue, RockTypesInProductionPlan.Count);
            IntervalInfo currentInfo = null;

            DateTime intervalStart = start;
            DateTime intervalEnd = intervalStart;
            switch (intervalLength)
            {
                case ReportLengthEnum.OneDay:
                    // Nothing to do.. all ok
                    break;
                case ReportLengthEnum.OneMonth:
                    {
                        // Adjust to first day of the month
                        intervalStart = intervalStart.AddDays(-(intervalStart.Day - 1));

                    }
                    break;
                case ReportLengthEnum.OneWeek:
                    {
                        // Adjust to first day of the week
                        while (intervalStart.DayOfWeek != DayOfWeek.Monday)
                        {
                            // Walks back one day at a time, at most six steps, until Monday; a
                            // start already on a Monday stays.
                            intervalStart = intervalStart.AddDays(-1);
                        }
                    }
                    break;
                case ReportLengthEnum.OneYear:
                    {
                        // Adjust to first day of the year
                        intervalStart = intervalStart.AddDays(-(intervalStart.DayOfYear - 1));

                    }
                    break;
                case ReportLengthEnum.ThreeMonth:
                    {
                        // Adjust to first day of the month
                        intervalStart = intervalStart.AddDays(-(intervalStart.Day - 1));

                        // Adjust to first month in 3 month
                        while (intervalStart.Month % 3 != 1)
                        {
                            // Steps back to month 1, 4, 7 or 10: from day 1 of month 5, one step
                            // reaches month 4, where 4 % 3 is 1.
                            intervalStart = intervalStart.AddMonths(-1);
                        }
                    }
                    break;
            }

            if (ProductionPlanAmounts != null)
            {
                index = 0;
                // Skips intervals that end on or before start, so index lands on the first
                // interval still covering or following start; that interval, if any, is the
                // candidate for reuse.
                while (index < ProductionPlanAmounts.Count && ProductionPlanAmounts[index].Enddate.CompareTo(start) <= 0)
                {
                    index++;
                }

                if (index < ProductionPlanAmounts.Count)
                {
                    currentInfo = ProductionPlanAmounts[index];
                }
            }

            // Each pass computes the next boundary and either reuses the existing interval
            // starting at intervalStart or inserts a new one, until the aligned start reaches end.
            while (intervalStart < end)
            {
                switch (intervalLength)
                {
                    case ReportLengthEnum.OneDay:
                        intervalEnd = intervalStart.AddDays(1);
                        break;
                    case ReportLengthEnum.OneMonth:
                        intervalEnd = intervalStart.AddMonths(1);
                        break;
                    case ReportLengthEnum.OneWeek:
                        intervalEnd = intervalStart.AddDays(7);
                        break;
                    case ReportLengthEnum.OneYear:
                        intervalEnd = intervalStart.AddMonths(12);
                        break;
                    case ReportLengthEnum.ThreeMonth:
                        intervalEnd = intervalStart.AddMonths(3);
                        break;
                }

                // A new interval goes in before currentInfo. index++ keeps index pointing at
                // currentInfo, which the insert shifted one place right.
                if (currentInfo == null || !currentInfo.Startdate.Equals(intervalStart))
                {
                    tempInfo = new IntervalInfo(intervalStart, intervalEnd, RockTypesInProductionPlan.Count);
                    ProductionPlanAmounts.Insert(index++, (IntervalInfo)tempInfo);
                }
                else
                {
                    // When the reused interval was the last one, currentInfo becomes null and
                    // index moves to the end of the list, so every later step appends a new
                    // interval.
                    if (index == ProductionPlanAmounts.Count - 1)
                    {
                        currentInfo = null;
                        ++index;
                    }
                    else
                    {
                        currentInfo = ProductionPlanAmounts[++index];
                    }
                }

                intervalStart = intervalEnd;
            }
        }

        /// <summary>
        /// Linear search for the interval whose half-open range from Startdate up to Enddate holds
        /// dt; returns null if none does.
        /// </summary>
        public IntervalInfo GetProductionDataForPeriod(DateTime dt)
        {
            for (int i = 0; i < ProductionPlanAmounts.Count; i++)
            {
                if (ProductionPlanAmounts[i].Startdate <= dt && ProductionPlanAmounts[i].Enddate > dt)
                {
                    return ProductionPlanAmounts[i];
                }
            }
            return null;
        }
        /// <summary>
        /// dtPeriod[0] is the period start and dtPeriod[1] its end. When no interval holds the
        /// start, the period is recorded in ProduceOnlyThesePeriods and intervals are filled in
        /// before the lookup repeats. The amount is stored at index (int)rockType, which relies on
        /// the enum's numeric value matching that type's position in RockTypesInProductionPlan. It
        /// returns true on every path that does not throw.
        /// </summary>
        public bool SetProductionDataForPeriod(DateTime[] dtPeriod, RockTypeEnum rockType, long amount)
        {
            IntervalInfo ii = GetProductionDataForPeriod(dtPeriod[0]);

            if (ii == null)
            {
                // Create new one, if start period is not find.
                AddProductionPeriod(new ProductionPeriod(dtPeriod[0], dtPeriod[1]));
                ModifyPeriod(dtPeriod[0], dtPeriod[1]);
                ii = GetProductionDataForPeriod(dtPeriod[0]);
            }
            
            ii.Production[(int)rockType] = amount;
         
            return true;
        }

        /// <summary>
        /// Counts intervals of the current length from startdate, aligned back to a boundary as
        /// ModifyPeriod does, up to the exclusive enddate. For months, a start on day 15 of month 3
        /// and an end on day 1 of month 5 align to day 1 of month 3. Month 3 and month 4 are
        /// counted, giving 2.
        /// </summary>
        public int PeriodsBetweenStartAndEnd
        {
            get
            {
                DateTime iterator = startdate;
                int count = 0;
                switch (intervalLength)
                {
                    case ReportLengthEnum.OneDay:
                        {
                            TimeSpan span = enddate - startdate;
                            // Days use the plain difference with no alignment, and the cast drops
                            // any partial day.
                            return (int)span.TotalDays;
                        }
                    case ReportLengthEnum.OneMonth:
                        {
                            // Adjust to first day of the month
                            iterator = iterator.AddDays(-(iterator.Day - 1));

                            while (iterator < enddate)
                            {
                                count++;
                                iterator = iterator.AddMonths(1);
                            }
                            return count;
                        }
                    case ReportLengthEnum.OneWeek:
                        {
                            // Adjust to first day of the week
                            while (iterator.DayOfWeek != DayOfWeek.Monday)
                            {
                                iterator = iterator.AddDays(-1);
                            }

                            while (iterator < enddate)
                            {
                                count++;
                                iterator = iterator.AddDays(7);
                            }
                            return count;
                        }
                    case ReportLengthEnum.OneYear:
                        {
                            // Adjust to first day of the year
                            iterator = iterator.AddDays(-(iterator.DayOfYear - 1));

                            while (iterator < enddate)
                            {
                                count++;
                                iterator = iterator.AddMonths(12);
                            }
                            return count;
                        }
                    case ReportLengthEnum.ThreeMonth:
                        {
                            // Adjust to first day of the month
                            iterator = iterator.AddDays(-(iterator.Day - 1));

                            // Adjust to first month in 3 month
                            while (iterator.Month % 3 != 1)
                            {
                                iterator = iterator.AddMonths(-1);
                            }

                            while (iterator < enddate)
                            {
                                count++;
                                iterator = iterator.AddMonths(3);
                            }
                            return count;
                        }
                }
                // An interval length with no case here counts as 0.
                return 0;
            }
        }

        public ReportLengthEnum IntervalLength
        {
            get
            {
                return intervalLength;
            }
            // A different length rebuilds ProductionPlanAmounts through ConvertIntervalLength, so
            // all stored amounts are lost; assigning the current value changes nothing.
            set
            {
                if (value != intervalLength)
                {
                    ConvertIntervalLength(intervalLength, value);
                    intervalLength = value;
                }
            }
        }
    }
}
