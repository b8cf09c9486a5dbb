/*
 * Records the time spent on one kind of work at one location, together with an area number. It
 * serializes by named keys as version 2. The reading constructor also handles versions 0 and 1,
 * which use older key names, and rejects any other version.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable()]
	public class WorkAtLocationInfo : ISerializable
	{
		/// <summary>
		/// Any acts as a wildcard in WorkAtLocationList.Find.
		/// </summary>
		public enum WorkTypeEnum {Any, Work, RodHandling, Positioning, Drilling, BoltInstall, Percussion};

		public double WorkTime = 0.0;
		public int LocationID = -1;
		public WorkTypeEnum WorkType = WorkTypeEnum.Work;
        public int Area = 0;

		public WorkAtLocationInfo(int locID, int area, WorkTypeEnum workType)
		{
			LocationID = locID;
            Area = area;
			WorkType = workType;
		}


        //Deserialization constructor
        protected WorkAtLocationInfo(SerializationInfo info, StreamingContext context)
        {
            int val = 0;
            try
            {
                // A stream without wsVer is treated as version 0.
                val = info.GetInt32("wsVer");
            }
            catch { }
            switch (val)
            {
                case 0: //Older version.
                    // Version 0 used the keys WorkTime and sectionID. If a read fails, that field
                    // and any later one keep their defaults without error, and WorkType stays Work
                    // and Area stays 0.
                    try
                    {
                        WorkTime = info.GetDouble("WorkTime");
                        LocationID = info.GetInt32("sectionID");
                    }
                    catch { }
                    break;
                case 1:
                    // Version 1 adds the work type; Area stays 0 until version 2.
                    WorkTime = info.GetDouble("time");
                    LocationID = info.GetInt32("SecID");
                    WorkType = (WorkTypeEnum)info.GetValue("WorkType", typeof(WorkTypeEnum));
                    break;
                case 2:
                    WorkTime = info.GetDouble("time");
                    LocationID = info.GetInt32("SecID");
                    WorkType = (WorkTypeEnum)info.GetValue("WorkType", typeof(WorkTypeEnum));
                    Area = info.GetInt32("A");
                    break;
                default:
                    throw new Exception(string.Format("Version {0} isn't supported for work at section info class!", val));
            }
        }

        /// <summary>
        /// Serialize this object
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("wsVer", 2);
            info.AddValue("time", WorkTime);
            info.AddValue("SecID", LocationID);
            info.AddValue("WorkType", WorkType);
            info.AddValue("A", Area);
        }
	}
}
