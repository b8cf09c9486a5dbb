/*
 * Gathers local-transport statistics: one fill-grade value per period, and per-location dumped and
 * hauled amounts. LTStatisticSettings chooses which of these LTStatistic creates, and the
 * collections for unchosen types stay null, so callers must only pass types whose flag was set.
 * Add sums amounts per location into the current open bucket, and NewStatisticsPeriod files that
 * bucket under a period number and opens the next one. GetObject then reads the filed buckets back
 * by period number.
 */
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class LocationLoadInfoPerPeriod
    {
        public int MeasurePeriod;
        public List<LocationLoadInfo> LocationStatList = new List<LocationLoadInfo>();

        /// <summary>
        /// The constructor argument is stored as MeasurePeriod; NewStatisticsPeriod overwrites it
        /// when the bucket is filed.
        /// </summary>
        public LocationLoadInfoPerPeriod(int measurePoint)
        {
            MeasurePeriod = measurePoint;
        }

        public LocationLoadInfo FindStatForLocation(int locID)
        {
            // Linear search that returns the first entry for the location, or null when none
            // exists.
            return LocationStatList.Find(delegate(LocationLoadInfo lli) { return lli.LocID == locID; });
        }

        public void Add(LocationLoadInfo lli)
        {
            LocationStatList.Add(lli);
        }

        public bool IsEmpty
        {
            get { return LocationStatList.Count == 0; }
        }
    }
    [Serializable]
    public class LocationLoadInfo
    {        
        public int LocID;
        public double Amount;
        public LocationLoadInfo(int locID, double amount)
        {
            LocID = locID;
            Amount = amount;
        }

        /// <summary>
        /// Shared instance with LocID -1 and amount 0.
        /// </summary>
        public static LocationLoadInfo Empty = new LocationLoadInfo(-1, 0.0);


    }

    [Serializable]
    public class LTStatisticSettings
    {
        public bool Enable;
        public bool FillGrade = false;
        public bool DumpAmount = false;
        public bool HauledAmount = false;

        public enum StatTypeEnum { FillGrade, DumpAmount, HauledAmount }

        /// <summary>
        /// True only when Enable is set and at least one of the three statistic types is chosen.
        /// </summary>
        public bool AnyOptionActive 
        {
            get 
            { 
                return Enable && 
                    (FillGrade || DumpAmount || HauledAmount);
            }
        }
    }

    /// <summary>
    /// Local transport statistic to keep track of multiple measures
    /// </summary>
    [Serializable]
    public class LTStatistic
    {
        #region Members
        public List<double> StatisticsFillGrade;
        #region Dump tracking
        public List<LocationLoadInfoPerPeriod> StatisticPeriodDumpInfo;
        /// <summary>
        /// The current statistics for TotalDumpedAmountAtLocation
        /// </summary>
        public LocationLoadInfoPerPeriod CurrentLocationDumpInfo;
        #endregion
        #region Hauled amount
        public List<LocationLoadInfoPerPeriod> StatisticPeriodHauledAmountInfo;
        /// <summary>
        /// The current statistics for TotalHauledAmountAtLocation
        /// </summary>
        public LocationLoadInfoPerPeriod CurrentLocationHauledInfo;




        #endregion



        #endregion

        /// <summary>
        /// Only the three type flags are checked here; Enable does not affect which collections are
        /// created.
        /// </summary>
        public LTStatistic(LTStatisticSettings lt, int period)
        {
            if(lt.FillGrade)
                StatisticsFillGrade = new List<double>();
            if (lt.DumpAmount)
            {
                CurrentLocationDumpInfo = new LocationLoadInfoPerPeriod(period);
                StatisticPeriodDumpInfo = new List<LocationLoadInfoPerPeriod>();
            }
            if (lt.HauledAmount)
            {
                CurrentLocationHauledInfo = new LocationLoadInfoPerPeriod(period);
                StatisticPeriodHauledAmountInfo = new List<LocationLoadInfoPerPeriod>();
            }
        }

        /// <summary>
        /// Forces new statistics period for the type of statistics
        /// </summary>
        /// <param name="type"></param>
        /// <param name="val"></param>
        public void NewStatisticsPeriod(LTStatisticSettings.StatTypeEnum type, double val,int period)
        {
            // FillGrade appends val and ignores period; the two location types ignore val.
            switch(type)
            {
                case LTStatisticSettings.StatTypeEnum.FillGrade:
                    StatisticsFillGrade.Add(val);
                    break;
                case LTStatisticSettings.StatTypeEnum.DumpAmount:
                    // An empty dump bucket is not filed; it stays open and takes the period number
                    // of the call that finally files it. For example, a bucket created for period
                    // 0 that first receives data in period 2 is filed as period 2, and the next
                    // bucket starts at 3.
                    if (!CurrentLocationDumpInfo.IsEmpty)
                    {
                        CurrentLocationDumpInfo.MeasurePeriod = period;
                        StatisticPeriodDumpInfo.Add(CurrentLocationDumpInfo);
                        CurrentLocationDumpInfo = new LocationLoadInfoPerPeriod(period + 1);
                    }
                    break;
                case LTStatisticSettings.StatTypeEnum.HauledAmount:
                    // Unlike the dump case, a missing hauled bucket is tolerated here and the call
                    // does nothing.
                    if (CurrentLocationHauledInfo != null)
                        if (!CurrentLocationHauledInfo.IsEmpty)
                        {
                            CurrentLocationHauledInfo.MeasurePeriod = period;
                            StatisticPeriodHauledAmountInfo.Add(CurrentLocationHauledInfo);
                            CurrentLocationHauledInfo = new LocationLoadInfoPerPeriod(period + 1);
                        }
                   
                    break;
                default:
                    throw new Exception("Not supported statistics type!");
            }
        }

        /// <summary>
        /// Sums val into the current bucket under location ID. For example, Add(DumpAmount, 7, 10)
        /// followed by Add(DumpAmount, 7, 5) leaves one entry for location 7 with an amount of 15.
        /// FillGrade values are not recorded here and only arrive through NewStatisticsPeriod.
        /// </summary>
        public void Add(LTStatisticSettings.StatTypeEnum type, int ID, double val)
        {
            LocationLoadInfo lli;
            switch (type)
            {
                case LTStatisticSettings.StatTypeEnum.DumpAmount:
                    lli = CurrentLocationDumpInfo.FindStatForLocation(ID);
                    if (lli == null)
                    {
                        lli = new LocationLoadInfo(ID, val);
                        CurrentLocationDumpInfo.Add(lli);
                    }
                    else
                        lli.Amount += val;
                    break;
                case LTStatisticSettings.StatTypeEnum.HauledAmount:
                    lli = CurrentLocationHauledInfo.FindStatForLocation(ID);
                    if (lli == null)
                    {
                        lli = new LocationLoadInfo(ID, val);
                        CurrentLocationHauledInfo.Add(lli);
                    }
                    else
                        lli.Amount += val;
                    break;
                default:
                    throw new Exception("Not supported statistics type!");
                case LTStatisticSettings.StatTypeEnum.FillGrade:
                    break;
            }
        }
        /// <summary>
        /// get object
        /// </summary>
        /// <param name="type"></param>
        /// <param name="measurePoint"></param>
        public object GetObject(LTStatisticSettings.StatTypeEnum type, int measurePoint)
        {
            // FillGrade is looked up by list position, while dump and hauled data are found by
            // filed period number. Those two return the location list, or null when no bucket was
            // filed for that period; any other type returns a boxed 0.
            List<LocationLoadInfoPerPeriod> statList;
            LocationLoadInfoPerPeriod li;
            switch (type)
            {
                case LTStatisticSettings.StatTypeEnum.FillGrade:                    
                    return StatisticsFillGrade[measurePoint];                    
                case LTStatisticSettings.StatTypeEnum.DumpAmount:
                    statList = StatisticPeriodDumpInfo;
                    li = statList.Find(delegate(LocationLoadInfoPerPeriod ll) { return ll.MeasurePeriod == measurePoint; });
                    if (li != null)
                        return li.LocationStatList;
                    return null;
                case LTStatisticSettings.StatTypeEnum.HauledAmount:
                    statList = StatisticPeriodHauledAmountInfo;
                    li = statList.Find(delegate(LocationLoadInfoPerPeriod ll) { return ll.MeasurePeriod == measurePoint; });
                    if (li != null)
                        return li.LocationStatList;
                    return null;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Reports the size of the first non-empty collection, checked in the order fill grade,
        /// dump, hauled, so the other collections may hold a different number of periods.
        /// </summary>
        public int Count
        {
            get
            {
                if (StatisticsFillGrade != null && StatisticsFillGrade.Count > 0)
                    return StatisticsFillGrade.Count;
                else if (StatisticPeriodDumpInfo != null && StatisticPeriodDumpInfo.Count > 0)
                    return StatisticPeriodDumpInfo.Count;
                else if (StatisticPeriodHauledAmountInfo != null && StatisticPeriodHauledAmountInfo.Count > 0)
                    return StatisticPeriodHauledAmountInfo.Count;

                return 0;
            }
        }








    }
}
