/*
 * Stores statistic samples and sums them into calendar periods. FindStatistics picks the samples
 * of one type and subtype within a time window. GetAggregate walks those samples in order, closes
 * a period whenever a sample falls at or past its end, and inserts zeros for periods that have no
 * samples. Times are seconds from the simulation start, and the given start date turns them into
 * dates for the period arithmetic.
 */
using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    [Serializable()]
    public class StatisticsList : List<SyvoLia.Baseclasses.StatisticInfo>
    {
        /// <summary>
        /// When an aggregate function is performed each object stored in this list will only
        /// contain one '_period_' each. 
        /// </summary>
        /// <param name="start">Start of period in simulation time</param>
        /// <param name="end">End of period in simulation time</param>
        /// <param name="type">Type of statistic (combined with subType these values specify the type of statistic to be returned)</param>
        /// <param name="subType">Sub type of statistic</param>
        /// <param name="aType">Type of aggregate result.</param>
        /// <param name="reportLength">Specify which period should be used, eg. OneDay or OneWeek</param>
        /// <returns>Data depending on type</returns>
        public List<double> GetAggregate(DateTime simulationStartTime, DateTime simulationEndTime, double start, double end, StatisticInfo.StatTypeEnum type, int subType, AggregateTypeEnum aType, ReportLengthEnum reportLength)
        {
            // When no sample matches, FindStatistics returns null, and this method then returns
            // null as well instead of an empty list.
            List<StatisticInfo> stats = FindStatistics(start, end, type, subType);

            List<double> list = null;

            if (stats != null)
            {
                list = new List<double>();
                double temp = 0;

                double realtimeEnd = end;

                // The first period runs from the window start to the next calendar boundary, so it
                // can be shorter than a full period. Each boundary keeps the time of day of the
                // start.
                DateTime realtimeStart = simulationStartTime.AddSeconds(start);
                DateTime realtimeEndPeriod = realtimeStart;

                switch (reportLength)
                {
                    case ReportLengthEnum.OneDay: realtimeEndPeriod = realtimeStart.AddDays(1); break;
                    case ReportLengthEnum.OneMonth:
                        realtimeEndPeriod = realtimeStart.AddMonths(1);
                        // Steps back to day 1 of the following month, so a start on the 15th of
                        // one month ends the period on the 1st of the next.
                        realtimeEndPeriod = realtimeEndPeriod.AddDays(-(realtimeEndPeriod.Day - 1));
                        break;
                    case ReportLengthEnum.OneWeek:
                        realtimeEndPeriod = realtimeStart.AddDays(7);
                        // Moves back to the latest Monday within the week ahead: a Wednesday start
                        // ends five days later, and a Monday start ends a full seven days later.
                        while (realtimeEndPeriod.DayOfWeek != System.DayOfWeek.Monday)
                            realtimeEndPeriod = realtimeEndPeriod.AddDays(-1);
                        break;
                    case ReportLengthEnum.OneYear:
                        realtimeEndPeriod = realtimeStart.AddYears(1);
                        realtimeEndPeriod = realtimeEndPeriod.AddDays(-(realtimeEndPeriod.DayOfYear - 1));
                        break;
                    case ReportLengthEnum.ThreeMonth:
                        realtimeEndPeriod = realtimeStart.AddMonths(3);
                        realtimeEndPeriod = realtimeEndPeriod.AddDays(-(realtimeEndPeriod.Day - 1));
                        // After moving to day 1 three months ahead, steps back to a month of 1, 4,
                        // 7 or 10. A start on 20 February first reaches 1 May, then 1 April.
                        while (realtimeEndPeriod.Month % 3 != 1)
                            realtimeEndPeriod = realtimeEndPeriod.AddMonths(-1);
                        break;
                }

                // No period extends past the simulation end.
                if (realtimeEndPeriod > simulationEndTime)
                    realtimeEndPeriod = simulationEndTime;
                TimeSpan ts = realtimeEndPeriod - simulationStartTime;
                realtimeEnd = ts.TotalSeconds;

                for (int i = 0; i < stats.Count; ++i)
                {
                    // Samples are taken to be in time order, and each sample before the current
                    // period end is added to the running sum.
                    if (stats[i].SimulationTime < realtimeEnd)
                    {
                        temp += stats[i].Data;
                        continue;
                    }

                    //New period or end
                    list.Add(temp);
                    temp = 0;

                    // Later periods step one whole unit from the previous boundary, with no
                    // further alignment.
                    realtimeStart = realtimeEndPeriod;

                    switch (reportLength)
                    {
                        case ReportLengthEnum.OneDay: realtimeEndPeriod = realtimeStart.AddDays(1); break;
                        case ReportLengthEnum.OneMonth: realtimeEndPeriod = realtimeStart.AddMonths(1); break;
                        case ReportLengthEnum.OneWeek: realtimeEndPeriod = realtimeStart.AddDays(7); break;
                        case ReportLengthEnum.OneYear: realtimeEndPeriod = realtimeStart.AddYears(1); break;
                        case ReportLengthEnum.ThreeMonth: realtimeEndPeriod = realtimeStart.AddMonths(3); break;
                    }
                    if (realtimeEndPeriod > simulationEndTime)
                        realtimeEndPeriod = simulationEndTime;
                    ts = realtimeStart - simulationStartTime;
                    double periodStart = ts.TotalSeconds;
                    realtimeEnd = (realtimeEndPeriod - simulationStartTime).TotalSeconds;

                    // Each period that the sample skips over gets a 0, until the sample fits or
                    // the boundary reaches the simulation end. With daily periods from 0, samples
                    // of 2 and 3 in the first day and a sample of 4 at day 2.5 give 5, 0, 4.
                    while (stats[i].SimulationTime >= realtimeEnd && realtimeEndPeriod < simulationEndTime)
                    {
                        list.Add(0d);
                        realtimeStart = realtimeEndPeriod;

                        switch (reportLength)
                        {
                            case ReportLengthEnum.OneDay: realtimeEndPeriod = realtimeStart.AddDays(1); break;
                            case ReportLengthEnum.OneMonth: realtimeEndPeriod = realtimeStart.AddMonths(1); break;
                            case ReportLengthEnum.OneWeek: realtimeEndPeriod = realtimeStart.AddDays(7); break;
                            case ReportLengthEnum.OneYear: realtimeEndPeriod = realtimeStart.AddYears(1); break;
                            case ReportLengthEnum.ThreeMonth: realtimeEndPeriod = realtimeStart.AddMonths(3); break;
                        }
                        if (realtimeEndPeriod > simulationEndTime)
                            realtimeEndPeriod = simulationEndTime;
                        ts = realtimeStart - simulationStartTime;
                        periodStart = ts.TotalSeconds;
                        realtimeEnd = (realtimeEndPeriod - simulationStartTime).TotalSeconds;

                    }
                    // The sample that closed the previous period starts the new sum.
                    temp = stats[i].Data;
                }
                //Last entry
                list.Add(temp);
            }
            return list;
        }

        public List<StatisticInfo> FindStatistics(double start, double end, StatisticInfo.StatTypeEnum type, int subType)
        {
            byte t = (byte)type;
            List<StatisticInfo> list = new List<StatisticInfo>();

            StatisticInfo item;
            int i;
            for (i = 0; i < Count; ++i)
            {
                item = (StatisticInfo)this[i];
                // The window excludes start and includes end, so a sample exactly at start belongs
                // to the previous window.
                if (item.SimulationTime > start && item.SimulationTime <= end)
                {
                    // StatTypeEnum.Nothing matches every type, and int.MinValue matches every
                    // subtype.
                    if (type == StatisticInfo.StatTypeEnum.Nothing || item.Type == t)
                    {
                        if (subType == int.MinValue || subType == item.SubType)
                            list.Add(item);
                    }
                }
                // Scanning stops at the first sample past end, so the list must be kept in
                // ascending time order, or later matches are missed.
                if (item.SimulationTime > end)
                    break;
            }

            // An empty result is reported as null, which GetAggregate passes on.
            if (list.Count == 0)
                return null;

            return list;
        }

        #region Enums
        public enum AggregateTypeEnum
        {
            Sum
        }
        #endregion
    }
}
