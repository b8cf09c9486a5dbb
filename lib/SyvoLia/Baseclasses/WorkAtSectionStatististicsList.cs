/*
 * Keeps work-at-section records grouped by period and sums the recorded work time for one segment
 * and work type across every period, taking at most one matching record from each period's list.
 */
using System;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Statistical information for one block
	/// </summary>
	[Serializable()]
	public class WorkAtSectionStatisticsForPeriod
	{
		public int Period;
		public WorkAtSectionList WorkAtSectionStatistics = new WorkAtSectionList();

		public WorkAtSectionStatisticsForPeriod(int period)
		{
			Period = period;
		}
	}

	/// <summary>
	/// Structure for statistics about each block
	/// </summary>
	[Serializable()]
	public class WorkAtSectionStatisticsList : System.Collections.Generic.List<WorkAtSectionStatisticsForPeriod>
	{
		public double GetTotalTimeAtSegment(int segmentID, WorkAtSectionInfo.WorkTypeEnum timeType)
        {
            double totalTime = 0;
            WorkAtSectionInfo wasi = null;

            for (int i = 0; i < this.Count; i++)
            {
                // A null result adds nothing, so an empty list or no matches gives a total of 0.
                wasi = this[i].WorkAtSectionStatistics.Find(segmentID, timeType);
                if (wasi != null)
                    totalTime += wasi.WorkTime;
            }
            return totalTime;
        }
    }
}
