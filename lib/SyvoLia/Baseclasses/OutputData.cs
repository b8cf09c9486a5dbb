using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// This class holds all output data that the simulation can produce.
    /// </summary>
    public class OutputData
    {
        public ReportLengthEnum ReportLength;
        /// <summary>
        /// Contains the general simulation settings such as start and stop times.
        /// </summary>
        public GeneralSettings Settings;

        /// <summary>
        /// Contains the general layout of the scene that has been simulated.
        /// </summary>
        public LayoutData Layout;

        /// <summary>
        /// Contains data on what vehicles were used and what commands they ran.
        /// </summary>
        public VehicleList Vehicles;

        /// <summary>
        /// Contains statistics about the time it takes to load or unload certain paths
        /// </summary>
        public LoadingTransportStatCollectorInfo LoadingTransportStatInfo;

        /// <summary>
        /// The number of report periods to print
        /// </summary>
        public int ReportPeriods;

        /// <summary>
        /// Statistics for resource pools.
        /// </summary>
        public ResourcePoolDataList ResourceStatistics;

        public int LoadingTransportStatPeriods;

        /// <summary>
        /// Statistics collected from the ObjectStatisticsCollector.
        /// </summary>
        public ObjectInfoList SectionStatisticsList;

        /// <summary>
        /// Record when the simulation has passed the SimEnd date. This tells all summaries they are complete.
        /// </summary>
        public bool SimulationCompleted;

        /// <summary>
        /// Get the period start and end time for a given period. If period is out of
        /// bounds, null will be returned.
        /// </summary>
        public DateTime[] GetPeriodDates(int period)
        {
            DateTime[] data = null;

            if (period >= 0 && PeriodStartDates.Count > period)
            {
                data = new DateTime[2];

                data[0] = PeriodStartDates[period];

                if (period == (PeriodStartDates.Count - 1))
                {
                    data[1] = Settings.SimEndDate;
                }
                else
                {
                    data[1] = PeriodStartDates[period + 1];
                }                
            }

            return data;
        }

        /// <summary>
        /// Returns the start date for a given report period. It will not correspond
        /// to the right period if three months are used, since that starts at month 1, 4, 7
        /// and 10.
        /// </summary>
        /// <param name="period">The report period to calculate.</param>
        /// <returns>Period start date.</returns>
        public DateTime GetDateForReportPeriod(int period)
        {
            switch (Settings.ReportPeriod)
            {
                case ReportLengthEnum.OneDay:
                    return Settings.SimStartDate.AddDays(period + 1);
                case ReportLengthEnum.OneMonth:
                    return Settings.SimStartDate.AddMonths(period + 1);
                case ReportLengthEnum.OneWeek:
                    return Settings.SimStartDate.AddDays(7 * (period + 1));
                case ReportLengthEnum.OneYear:
                    return Settings.SimStartDate.AddMonths(12 * (period + 1));
                case ReportLengthEnum.ThreeMonth:
                    return Settings.SimStartDate.AddMonths(3 * (period + 1));
                default:
                    throw new Exception("Not a supported report length type in GetDateForReportPeriod!");
            }
        }

        public List<DateTime> PeriodStartDates = new List<DateTime>();
    }
}
