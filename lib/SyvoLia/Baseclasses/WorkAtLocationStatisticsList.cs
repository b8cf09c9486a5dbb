using System;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Contains all the information about how long equipments have spent at faces during simulation.
	/// </summary>
	[Serializable()]
	public class WorkAtLocationStatisticsList : System.Collections.Generic.List<WorkAtLocationStatisticsForPeriod>
	{
		public double GetTotalTimeAtSegment(int segmentID, WorkAtLocationInfo.WorkTypeEnum timeType)
		{
			double totalTime = 0.0;
            WorkAtLocationInfo info = null;
            for (int i = 0; i < Count; ++i)
			{
                info = (this[i] as WorkAtLocationStatisticsForPeriod).WorkAtLocationsStatistics.Find(segmentID, timeType);
                if(info != null)
				    totalTime += info.WorkTime;
			}
			return totalTime;
		}
	}
}
