using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Information about work that has been done on the section
	/// </summary>
	[Serializable()]
	public class WorkAtSectionInfo: System.Runtime.Serialization.ISerializable
	{
	    public enum WorkTypeEnum
	    {
	        /// <summary>
	        /// Any type of work
	        /// </summary>
	        Any,
            /// <summary>
            /// General work
            /// </summary>
	        Work, 
            /// <summary>
            /// Rod handling
            /// </summary>
            RodHandling, 
            /// <summary>
            /// Positioning
            /// </summary>
            Positioning, 
            /// <summary>
            /// Drilling
            /// </summary>
            Drilling, 
            /// <summary>
            /// Bolt installation
            /// </summary>
            BoltInstall, 
            /// <summary>
            /// Percussion
            /// </summary>
            Percussion
	    };

		// Time of work
		public Double WorkTime;
        // Section ID (reference to Section Instance)
		private int sectionID = -1;
        // Type of work at section
        public WorkTypeEnum WorkType = WorkTypeEnum.Work;
        /// <summary>
        /// Area of the section in which work was done
        /// </summary>
        public int Area;

		/// <summary>
		/// Creates the work information for a section, area and type of work
		/// </summary>
		public WorkAtSectionInfo(int sectionID, int area, WorkTypeEnum workType)
		{
		    this.sectionID = sectionID;
		    Area = area;
		    WorkType = workType;
		}

		/// <summary>
		/// Used for deserialization (if a datafile has been saved with a previous version of the code)
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected WorkAtSectionInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
		    // Determine version number
			int tmpVer = 0;
			try
			{
				tmpVer = info.GetInt32("wsVer");
			}
			catch
			{
				// No version number here, use standard load instead
			}

			switch (tmpVer)
			{
                case 0:
                    WorkTime = info.GetDouble("WorkTime");
                    sectionID = info.GetInt32("sectionID");
                    break;
                case 1:
                    WorkTime = info.GetDouble("time");
                    sectionID = info.GetInt32("SecID");
                    WorkType = (WorkTypeEnum)info.GetValue("WorkType", typeof(WorkTypeEnum));
                    break;
				// Latest version!!!
				case 2:
					WorkTime = info.GetDouble("time");
					sectionID = info.GetInt32("SecID");
					WorkType = (WorkTypeEnum)info.GetValue("WorkType", typeof(WorkTypeEnum));
			        Area = info.GetInt32("A");
					break;
				default:
					throw new System.Exception(String.Format("Version {0} isn't supported for work at section info class!", tmpVer));
			}
		}


		/// <summary>
		/// For serialization of the member variables
		/// </summary>
		/// <param name="info">the serialization info</param>
		/// <param name="context">the serialization context</param>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("wsVer", 2);
			info.AddValue("time",WorkTime);
			info.AddValue("SecID",sectionID);
            info.AddValue("WorkType", WorkType);
		    info.AddValue("A", Area);
		}

		public int SectionID { get{ return sectionID;} }
	}
}
