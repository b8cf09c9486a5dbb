using System;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// List of all sections worked on; if section isn't contained within list, there is also no information about work done on section
	/// </summary>
	[Serializable()]
	public class WorkAtSectionList : System.Collections.Generic.List<WorkAtSectionInfo>
	{
        /// <summary>
        /// Find information about work at the section.
        /// </summary>
        /// <returns>Reference to Section-Work info. NULL if section not found.</returns>
        /// <param name="sectionID">ID of the section to work on.</param>
        /// <param name="workType">Type of work to be done.</param>
		public WorkAtSectionInfo Find(int sectionID, WorkAtSectionInfo.WorkTypeEnum workType)
		{
			int i = 0;
			for (; i < this.Count; i++) 
			{
			    if ((workType == WorkAtSectionInfo.WorkTypeEnum.Any ||
			        this[i].WorkType == workType) && this[i].SectionID == sectionID)
			        break;
			}
			if(i < this.Count)
				return this[i];
			else
				return null;
		}

        public void AddTime(int sectionID, int area, WorkAtSectionInfo.WorkTypeEnum workType, double time)
        {
            WorkAtSectionInfo wasi = Find(sectionID, workType);
            if (wasi == null)
            {
                wasi = new WorkAtSectionInfo(sectionID, area, workType);
                Add(wasi);
            }
            wasi.WorkTime += time;
        }

	}
}
