/*
 * Keeps work-time records that are found by location and work type and that add up the time given
 * to them.
 */
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
	[System.Serializable()]
	public class WorkAtLocationList : List<WorkAtLocationInfo>
	{
		public WorkAtLocationInfo Find(int locID, WorkAtLocationInfo.WorkTypeEnum workType)
		{
			int i = 0;
			for (; i < Count && ((workType != WorkAtLocationInfo.WorkTypeEnum.Any && this[i].WorkType != workType) || this[i].LocationID != locID);++i);
			if (i < Count)
				return this[i];
			else
				return null;
		}

		public void AddTime(int locID, int area, WorkAtLocationInfo.WorkTypeEnum workType, double time)
		{
			WorkAtLocationInfo oInfo = Find(locID, workType);
			if (oInfo == null)
			{
				// A new record takes the given area, while an existing record keeps its own. Two
				// AddTime calls of 30 for the same location and type leave one record holding 60.
				oInfo = new WorkAtLocationInfo(locID, area, workType);
				Add(oInfo);
			}
			oInfo.WorkTime += time;
		}
	}
}
