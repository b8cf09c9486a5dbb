/*
 * Holds the data for one resource (identity, shift schedule reference, availability, the
 * activities it can perform and collected statistics) and saves and loads it through custom binary
 * serialization. The public constructor gives the resource a new Guid when passed Guid.Empty, and
 * takes a new id from UniqueID when the id passed is zero or negative. Loading branches on a
 * stored version number, while GetObjectData always writes version 2. The possible-activity list
 * is kept null rather than empty when it has no entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
	/// Information about a single resource.
	/// </summary>
	[Serializable]
	public class ResourceInfoData : ISerializable
	{
        public ResourceInfoData(Guid guid, Int32 id)
		{
			if(guid == System.Guid.Empty)
			{
				this.guid = System.Guid.NewGuid();
			}
			else
			{
				this.guid = guid;
			}

			if(id > 0)
			{
				this.id = id;
				// A caller-supplied positive id, such as 7, is kept and also passed to
				// UniqueID.SetMinID; an id of 0 or -1 instead takes the next value from
				// UniqueID.GetID.
				UniqueID.SetMinID(id);
			}
			else
			{
				this.id = UniqueID.GetID();			
			}
		}

		#region Serialization
		protected ResourceInfoData(SerializationInfo info, 
			StreamingContext context)
		{

			// GetInt32 throws when "grVer" is absent; the catch leaves version 0, so the default
			// case runs and every field keeps its initializer.
			Int32 versionTmp = 0;
			try
			{
				versionTmp = info.GetInt32("grVer");
			}
			catch{}
			switch(versionTmp)
			{
				// Version 1 data has no id key, so id stays at its field initializer of -1.
				case 1:
					Name = info.GetString("grName");
					guid = (Guid)info.GetValue("grGUID",typeof(Guid));
					shiftGuid = (Guid)info.GetValue("grShift",typeof(Guid));
					this.StatisticUtilization = info.GetDouble("grUtil");
					break;
				case 2:
					this.id = info.GetInt32("grID");
					UniqueID.SetMinID(this.id);
					Name = info.GetString("grName");
					guid = (Guid)info.GetValue("grGUID",typeof(Guid));
					shiftGuid = (Guid)info.GetValue("grShift",typeof(Guid));
					this.StatisticUtilization = info.GetDouble("grUtil");
					bool saveData = false;
					saveData = info.GetBoolean("rSOD");
					SaveOutputData = saveData;
					// Goes through the Availability setter, so a stored value outside 0 to 100
					// throws during loading.
					this.Availability = info.GetInt32("rA");
					this.PossibleActivities = (List<ActivityTypeInfo>)info.GetValue("rPA",typeof(List<ActivityTypeInfo>));
					
					// These keys are written only when SaveOutputData was true, so they are read
					// only under the same flag.
					if(saveData)
					{
						this.StatisticResourceList = (List<double[]>)info.GetValue("riRSL",typeof(List<double[]>));;
						this.TotalWorkTime = info.GetDouble("ResWork");
						// Replaces the utilization read from "grUtil" above; GetObjectData writes
						// the same field under both keys.
						this.StatisticUtilization = info.GetDouble("ResUtil");
					}
					// Data without "riSM" throws here, and the catch keeps ShiftMode at
					// PoolSchedule.
					try
					{
						this.ShiftMode = (ShiftModeEnum)info.GetValue("riSM", typeof(ShiftModeEnum));
					}
					catch { }
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Serialize data to be saved
		/// </summary>
		public void GetObjectData(
			SerializationInfo info,
			StreamingContext context)
		{
			// The keys written here must match those read in case 2 of the deserializing
			// constructor, or saved files will no longer load.
			info.AddValue("grVer", (Int32)2);
			info.AddValue("grID",id);
			info.AddValue("grName", Name);
			info.AddValue("grGUID", guid);
			info.AddValue("grShift", shiftGuid);
			info.AddValue("grUtil", this.StatisticUtilization);
			info.AddValue("rSOD", SaveOutputData);
			info.AddValue("rA", this.availability);
			info.AddValue("rPA", this.PossibleActivities);
			info.AddValue("riSM", this.ShiftMode);
			if(this.SaveOutputData)
			{
				info.AddValue("riRSL", this.StatisticResourceList);
				info.AddValue("ResUtil", StatisticUtilization);
				info.AddValue("ResWork", TotalWorkTime);
			}
		}
		#endregion
	
		#region Public methods
		/// <summary>
		/// Check if values are valid
		/// </summary>
		public bool Verify(out string error)
		{
			error = "";

			if(error != "" )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Remove shift schedule reference if shift schedule does not exist anymore
		/// </summary>
		public void CheckShiftSchedule(ShiftList list)
		{
			// Guid.Empty means no schedule is assigned; a non-empty Guid that FindShift cannot
			// resolve is cleared back to Empty.
			if(!this.shiftGuid.Equals(System.Guid.Empty))
			{
				Shift tmp = list.FindShift(shiftGuid);
				if(tmp == null)
				{
					shiftGuid = System.Guid.Empty;
				}
			}
		}

		public void reset()
		{
			// Only the statistic list is cleared; TotalWorkTime and StatisticUtilization keep
			// their values.
			if(this.StatisticResourceList != null)
			{
				StatisticResourceList.Clear();
			}
		}

		public void AddPossibleActivity(ActivityTypeEnum actType,int activityTypeID)
		{
			int index = -1;
			// An entry matches only when both its type and its ActivityTypeID are equal. With
			// ActivityTypeEnum.Any the search is skipped, so the same Any entry can be added more
			// than once.
			if(this.PossibleActivities != null && actType != ActivityTypeEnum.Any)
			{
				for(index=0; index<this.PossibleActivities.Count; index++)
				{
					if(this.PossibleActivities[index].ActivityTypeID == activityTypeID && this.PossibleActivities[index].ActivityType == actType)
					{
						break;
					}

				}
				// When nothing matches, the loop ends with index equal to Count (for example 3 for
				// three entries), which is turned into -1 so that the entry gets added.
				if(index>=this.PossibleActivities.Count)
				{
					index = -1;
				}
				if(index>=0)
				{
					return;
				}
			}
			if(index<0)
			{
				// The list may be null when no activities exist, including after RemovePossibleAct
				// removes the last one, so it is created on first use.
				if(this.PossibleActivities == null)
				{
					this.PossibleActivities = new List<ActivityTypeInfo>();
				}
				this.PossibleActivities.Add(new ActivityTypeInfo(actType,activityTypeID));
			}
			   
		}
		public void AddPossibleActivity(Activity act)
		{
			this.AddPossibleActivity(act.Type,act.ActivityTypeID);		

		}
		public void RemovePossibleAct(ActivityTypeEnum actType,int activityTypeID)
		{
			if(this.PossibleActivities != null)
			{
				int index = -1;
				for(index=0; index<this.PossibleActivities.Count; index++)
				{
					if(this.PossibleActivities[index].ActivityTypeID == activityTypeID && this.PossibleActivities[index].ActivityType == actType)
					{
						break;
					}

				}
				if(index>=this.PossibleActivities.Count)
				{
					index = -1;
				}
				if(index>=0)
				{
					// Removing the only entry sets the list to null rather than leaving it empty,
					// so readers of PossibleActivities must check for null.
					if(this.PossibleActivities.Count == 1)
					{
						this.PossibleActivities = null;
					}
					else
					{
						this.PossibleActivities.RemoveAt(index);
					}
				}
			}   
		}
		#endregion
	
		#region public fields
        public List<double[]> StatisticResourceList;
		public double TotalWorkTime;

        public List<ActivityTypeInfo> PossibleActivities;

		#endregion
	
		#region public properties
	    /// <summary>
        /// Name of the resource
        /// </summary>
        public string Name = "Resource";

		/// <summary>
		/// Collect logging output data
		/// </summary>
		public bool SaveOutputData = true;

		/// <summary>
		/// Id of the resource
		/// </summary>
		public Int32 ID
		{
			get{ return this.id; }
		}

		/// <summary>
		/// Guid of the shift schedule to use
		/// </summary>
		public Guid ShiftGuid
		{
			get{ return this.shiftGuid; }
			set
			{
				this.shiftGuid = value;
			}
		}

		/// <summary>
		/// The unique id of the resource
		/// </summary>
		public Guid GUID
		{
			get{ return this.guid; }
		}

		/// <summary>
		/// The utilization of the resource
		/// </summary>
		public double StatisticUtilization = 0.0;

		/// <summary>
		/// The resource availability
		/// </summary>
		public Int32 Availability
		{
			get{ return this.availability; }
			set
			{
				// Accepts 0 to 100 inclusive and throws a plain Exception otherwise; the default
				// is 100.
				if(value < 0 || value>100)
				{
					throw new Exception("Availability for a resource must be between 1 and 100%");
				}
				this.availability = value;
			}
		}

		/// <summary>
		/// How resource is handling their schedule, 
		/// it's own schedule, follow pool schedule, 
		/// of run always (always busy)
		/// </summary>
		public ShiftModeEnum ShiftMode = ShiftModeEnum.PoolSchedule;

		public enum ShiftModeEnum
		{
			RunAlways,
			PoolSchedule,
			OwnSchedule
		}
		#endregion
		/// <summary>
		/// Stays -1 only for version 1 data or unversioned data, because the public constructor
		/// always assigns an id.
		/// </summary>
		private int id=-1;
		//Schedule data 
		private Guid shiftGuid = Guid.Empty;

		private System.Guid guid = System.Guid.Empty;
		private int availability = 100;
    }
}
