namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Contains all the information about how long equipments have spent at faces during one period.
	/// </summary>
	[System.Serializable()]
	public class WorkAtLocationStatisticsForPeriod
	{
		public int Period = 0;
		public WorkAtLocationList WorkAtLocationsStatistics = new WorkAtLocationList();

		public WorkAtLocationStatisticsForPeriod(int period)
		{
			Period = period;
		}
	}
}
