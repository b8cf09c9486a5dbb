using System;
using System.Collections;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Text;
using System.Collections.Generic;
using Framework.Serialization;
using log4net;
namespace SyvoLia.Baseclasses
{
	#region class MineVehicle
	/// <summary>
	/// Class MineVehicle: The base class of the vehicles of the simulation (drill rigs, bolters, loaders, trucks, ...).
	/// It holds the identity of the vehicle, the activities it may perform with their activity times, its start
	/// settings and its statistics.
	/// </summary>
	[Serializable]
	public class MineVehicle : ISerializable, ISimStat
	{
		/// <summary>
		/// The types of vehicles
		/// </summary>
		public enum VehicleTypeEnum
		{
			None,
			All,
			Drillrig,
			BoltDriller,
			CableBolter,
			LongHole,
			Loader,
			Loader4Blast,
			Concrete,
			ShotCrete,
			Scaler,
			Other,
			WaterVehicle,
			MultiFunctional,
			ContinuousMiner
		}

		/// <summary>
		/// Mask bits of the first and second periodic data blocks that derived classes save after the data of this class
		/// </summary>
		protected static readonly int Data1 = System.Collections.Specialized.BitVector32.CreateMask();
		protected static readonly int Data2 = System.Collections.Specialized.BitVector32.CreateMask(Data1);

		/// <summary>
		/// The GUID of the statistics variable holding the work hours of a vehicle
		/// </summary>
		private static readonly Guid WorkHoursGuid = new Guid("5f2c7a61-3d0e-4b8c-9a47-2e61c0d9b3f4");

		#region public fields
		/// <summary>
		/// The GUID of the vehicle type (vehicles of one type share it)
		/// </summary>
		public Guid TypeGUID = Guid.Empty;

		/// <summary>
		/// The GUID of this vehicle
		/// </summary>
		public Guid UniqueGuid = Guid.NewGuid();

		/// <summary>
		/// Tells if the vehicle takes part in the simulation
		/// </summary>
		public bool IsActive = true;

		/// <summary>
		/// The start settings of the vehicle, or null
		/// </summary>
		public VehicleStartSettings StartSettings;

		/// <summary>
		/// Planned periods when the vehicle is not available, or null
		/// </summary>
		public AppointmentList PlannedPeriodsNotAvailable;

		/// <summary>
		/// The date when the vehicle starts to work
		/// </summary>
		public DateTime StartDate = DateTime.MinValue;

		/// <summary>
		/// The development activities the vehicle type can perform
		/// </summary>
		public ActivityTypeEnum[] PossibleActivities;

		/// <summary>
		/// The production activities the vehicle type can perform
		/// </summary>
		public ActivityTypeEnum[] PossibleProductionActivities;

		/// <summary>
		/// Groups of activities the vehicle can perform at the same time
		/// </summary>
		public List<List<ActivityTypeEnum>> ParalellActivities;

		/// <summary>
		/// Chance in percent that the vehicle is repaired in a workshop
		/// </summary>
		public int ChansToRepairInWorkShop;

		/// <summary>
		/// The activity times of the main activity of the vehicle
		/// </summary>
		public DistributionInfoList ActivityTimes;

		/// <summary>
		/// The user defined activities the vehicle may perform
		/// </summary>
		public List<ActivityInfoForUserActivity> UserDefinedActivities = new List<ActivityInfoForUserActivity>();

		/// <summary>
		/// Tells if all user defined activities are allowed when none is specified
		/// </summary>
		public bool AllowAllUserDefinedActivtitiesIfNoneIsSpecified;

		/// <summary>
		/// The production activities the vehicle may perform, with their activity times
		/// </summary>
		public ActivityInfoList ActivityInfoList;

		/// <summary>
		/// Tells if the vehicle must have activity times to be valid
		/// </summary>
		public bool MustHaveActivityTimes = true;

		/// <summary>
		/// The role of the vehicle (master or slave)
		/// </summary>
		public ObjectTypeEnum MasterVehicle = ObjectTypeEnum.Master;

		/// <summary>
		/// Statistics: meters developed
		/// </summary>
		public double StatisticsMetersDeveloped;

		/// <summary>
		/// Tells if output data (statistics) is saved with the vehicle
		/// </summary>
		public bool SaveOutputData;

		/// <summary>
		/// Tells if work time statistics per location are collected
		/// </summary>
		public bool WorkTimeAtLocationsStatisticEnable;

		/// <summary>
		/// Statistics: the work time of the vehicle in seconds
		/// </summary>
		public double WorkTime;

		/// <summary>
		/// Speed flat and downhill, in meters per second
		/// </summary>
		public double SpeedFlatAndDown = 5.5;

		/// <summary>
		/// Speed uphill, in meters per second
		/// </summary>
		public double SpeedUp = 4.8;

		/// <summary>
		/// Acceleration, in meters per second squared
		/// </summary>
		public double Acceleration = 1.0;

		/// <summary>
		/// Deceleration, in meters per second squared
		/// </summary>
		public double Deceleration = 1.0;
		#endregion

		#region protected and private fields
		/// <summary>
		/// The activities the vehicle is restricted to, or null for all possible activities
		/// </summary>
		protected List<ActivityTypeEnum> allowedActivities;

		/// <summary>
		/// Data of an older format, read at deserialization and converted in OnDeserialized
		/// </summary>
		protected object tempDeserializationObject;

		/// <summary>
		/// The names of the animation states of the vehicle
		/// </summary>
		protected string[] AnimationStateList;

		private string name;
		private int id;
		private VehicleTypeEnum type;
		private DistributionInfo.DistributionEnum activityTimeType = DistributionInfo.DistributionEnum.Triangular;
		private VehicleOutputCostInfo outputCost = new VehicleOutputCostInfo();
		#endregion

		#region constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">The name of the vehicle. Should be unique</param>
		/// <param name="id">The id of the vehicle. Should be unique</param>
		/// <param name="type">The type of the vehicle</param>
		public MineVehicle(string name, int id, VehicleTypeEnum type)
		{
			this.name = name;
			this.id = id;
			this.type = type;
		}

		/// <summary>
		/// Deserialization constructor
		/// </summary>
		protected MineVehicle(SerializationInfo info, StreamingContext context)
		{
			int version = info.GetInt32("mvVer");
			switch (version)
			{
				case 1:
					name = info.GetString("mvName");
					id = info.GetInt32("mvID");
					type = (VehicleTypeEnum)info.GetValue("mvType", typeof(VehicleTypeEnum));
					TypeGUID = (Guid)info.GetValue("mvTG", typeof(Guid));
					UniqueGuid = (Guid)info.GetValue("mvUG", typeof(Guid));
					IsActive = info.GetBoolean("mvA");
					StartSettings = (VehicleStartSettings)info.GetValue("mvSS", typeof(VehicleStartSettings));
					PlannedPeriodsNotAvailable = (AppointmentList)info.GetValue("mvPP", typeof(AppointmentList));
					StartDate = info.GetDateTime("mvSD");
					ChansToRepairInWorkShop = info.GetInt32("mvCR");
					ActivityTimes = (DistributionInfoList)info.GetValue("mvAT", typeof(DistributionInfoList));
					activityTimeType = (DistributionInfo.DistributionEnum)info.GetValue("mvATT", typeof(DistributionInfo.DistributionEnum));
					allowedActivities = (List<ActivityTypeEnum>)info.GetValue("mvAA", typeof(List<ActivityTypeEnum>));
					UserDefinedActivities = (List<ActivityInfoForUserActivity>)info.GetValue("mvUDA", typeof(List<ActivityInfoForUserActivity>));
					AllowAllUserDefinedActivtitiesIfNoneIsSpecified = info.GetBoolean("mvAAU");
					ActivityInfoList = (ActivityInfoList)info.GetValue("mvAIL", typeof(ActivityInfoList));
					MasterVehicle = (ObjectTypeEnum)info.GetValue("mvMV", typeof(ObjectTypeEnum));
					SpeedFlatAndDown = info.GetDouble("mvSFD");
					SpeedUp = info.GetDouble("mvSU");
					Acceleration = info.GetDouble("mvAcc");
					Deceleration = info.GetDouble("mvDec");
					SaveOutputData = info.GetBoolean("mvSO");
					WorkTimeAtLocationsStatisticEnable = info.GetBoolean("mvWLS");
					if (SaveOutputData)
					{
						WorkTime = info.GetDouble("mvWT");
						StatisticsMetersDeveloped = info.GetDouble("mvMD");
						outputCost = (VehicleOutputCostInfo)info.GetValue("mvOC", typeof(VehicleOutputCostInfo));
					}
					break;
				default:
					throw new Exception("Not supported version for vehicle class!");
			}
			if (UserDefinedActivities == null)
				UserDefinedActivities = new List<ActivityInfoForUserActivity>();
			if (outputCost == null)
				outputCost = new VehicleOutputCostInfo();
		}

		/// <summary>
		/// Serialization
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("mvVer", 1);
			info.AddValue("mvName", name);
			info.AddValue("mvID", id);
			info.AddValue("mvType", type);
			info.AddValue("mvTG", TypeGUID);
			info.AddValue("mvUG", UniqueGuid);
			info.AddValue("mvA", IsActive);
			info.AddValue("mvSS", StartSettings);
			info.AddValue("mvPP", PlannedPeriodsNotAvailable);
			info.AddValue("mvSD", StartDate);
			info.AddValue("mvCR", ChansToRepairInWorkShop);
			info.AddValue("mvAT", ActivityTimes);
			info.AddValue("mvATT", activityTimeType);
			info.AddValue("mvAA", allowedActivities);
			info.AddValue("mvUDA", UserDefinedActivities);
			info.AddValue("mvAAU", AllowAllUserDefinedActivtitiesIfNoneIsSpecified);
			info.AddValue("mvAIL", ActivityInfoList);
			info.AddValue("mvMV", MasterVehicle);
			info.AddValue("mvSFD", SpeedFlatAndDown);
			info.AddValue("mvSU", SpeedUp);
			info.AddValue("mvAcc", Acceleration);
			info.AddValue("mvDec", Deceleration);
			info.AddValue("mvSO", SaveOutputData);
			info.AddValue("mvWLS", WorkTimeAtLocationsStatisticEnable);
			if (SaveOutputData)
			{
				info.AddValue("mvWT", WorkTime);
				info.AddValue("mvMD", StatisticsMetersDeveloped);
				info.AddValue("mvOC", outputCost);
			}
		}

		/// <summary>
		/// Called by the formatter after the whole object graph is deserialized
		/// </summary>
		[OnDeserialized]
		private void AfterMineVehicleDeserialization(StreamingContext context)
		{
			OnDeserialized();
		}

		/// <summary>
		/// Called after deserialization; derived classes convert data of older formats here
		/// </summary>
		protected virtual void OnDeserialized()
		{
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets/sets the name of the vehicle
		/// </summary>
		public string Name
		{
			get { return name; }
			set
			{
				if (!Helper.CheckString(value))
					throw new Exception("The name of the vehicle is invalid!");
				name = value;
			}
		}

		/// <summary>
		/// Gets the id of the vehicle
		/// </summary>
		public int ID
		{
			get { return id; }
		}

		/// <summary>
		/// Gets the type of the vehicle
		/// </summary>
		public VehicleTypeEnum Type
		{
			get { return type; }
		}

		/// <summary>
		/// Gets/sets the activities the vehicle is restricted to, or null for all possible activities
		/// </summary>
		public List<ActivityTypeEnum> AllowedActivities
		{
			get { return allowedActivities; }
			set { allowedActivities = value; }
		}

		/// <summary>
		/// Gets the output costs calculated by CalculateOutputCosts
		/// </summary>
		public VehicleOutputCostInfo OutputCost
		{
			get { return outputCost; }
		}

		/// <summary>
		/// Gets/sets the distribution type of the activity times
		/// </summary>
		public virtual DistributionInfo.DistributionEnum ActivityTimeType
		{
			get { return activityTimeType; }
			set { activityTimeType = value; }
		}

		/// <summary>
		/// Gets the features the vehicle supports
		/// </summary>
		public virtual SupportedFeaturesEnum SupportedFeatures
		{
			get { return SupportedFeaturesEnum.All; }
		}
		#endregion

		#region activities
		/// <summary>
		/// Creates a list of activity times
		/// </summary>
		/// <param name="useFaceProfiles">Tells if the times are given per face profile</param>
		/// <param name="distributionType">The distribution type</param>
		/// <param name="valueBasis">The value basis of the times</param>
		/// <returns>The new list</returns>
		protected DistributionInfoList CreateActivityTimesType(bool useFaceProfiles, DistributionInfo.DistributionEnum distributionType, ValueBasisEnum valueBasis)
		{
			DistributionInfoList list = new DistributionInfoList(valueBasis, useFaceProfiles);
			list.DistributionType = distributionType;
			return list;
		}

		/// <summary>
		/// Makes only the given face profiles active in a list of activity times
		/// </summary>
		/// <param name="activityTimes">The activity times</param>
		/// <param name="list">The active face profiles</param>
		protected void SetActivityActiveState(DistributionInfoList activityTimes, FaceProfileList list)
		{
			activityTimes.SetAllFaceProfilesActiveState(false);
			if (list == null)
				return;
			for (int i = 0; i < list.Count; i++)
			{
				activityTimes.SetActiveState(list[i].GUID, true);
			}
		}

		/// <summary>
		/// Allows a production activity for the vehicle
		/// </summary>
		/// <param name="category">The activity category</param>
		/// <param name="actType">The activity type</param>
		/// <param name="typeID">The id of the user defined activity type</param>
		/// <returns>The allowed activity with its activity times</returns>
		protected ActivityInfo AllowActivity(ActivityCategoryEnum category, ActivityTypeEnum actType, int typeID)
		{
			if (ActivityInfoList == null)
				ActivityInfoList = new ActivityInfoList();
			ActivityInfo info = ActivityInfoList.Find(a => a.ActivityCategory == category && a.ActivityType == actType && a.TypeID == typeID);
			if (info == null)
			{
				info = new ActivityInfo(category, actType, typeID, MasterVehicle);
				ActivityInfoList.Add(info);
			}
			return info;
		}

		/// <summary>
		/// Allows a user defined activity for the vehicle
		/// </summary>
		/// <param name="activity">The user defined activity</param>
		public void AddAllowedActivity(ActivityInfoForUserActivity activity)
		{
			if (UserDefinedActivities == null)
				UserDefinedActivities = new List<ActivityInfoForUserActivity>();
			if (!UserDefinedActivities.Exists(a => a.TypeID == activity.TypeID))
				UserDefinedActivities.Add(activity);
		}

		/// <summary>
		/// Tells if the vehicle may work in an area. A vehicle may work in all areas.
		/// </summary>
		/// <param name="area">The area</param>
		/// <returns>True if the vehicle may work in the area</returns>
		public bool CanWorkInArea(int area)
		{
			return true;
		}

		/// <summary>
		/// Checks if the vehicle can perform an activity
		/// </summary>
		/// <param name="area">The current activity area</param>
		/// <param name="actCategory">The activity category</param>
		/// <param name="act">The activity</param>
		/// <param name="master">The role asked for (master or slave)</param>
		/// <param name="ActivityPhase">The phase of the activity</param>
		/// <param name="rockType">The rock type</param>
		/// <param name="maxAllowedStep">The step of the check that failed</param>
		/// <returns>True if the vehicle can perform the activity</returns>
		public virtual bool CanVehiclePerformActivity(int area, ActivityCategoryEnum actCategory, Activity act, ObjectTypeEnum master, int ActivityPhase, RockTypeEnum rockType, out int maxAllowedStep)
		{
			maxAllowedStep = 0;
			if (MasterVehicle != master)
				return false;
			maxAllowedStep++;
			if (!CanWorkInArea(area))
				return false;
			maxAllowedStep++;
			if (allowedActivities != null && !allowedActivities.Contains(act.Type))
				return false;
			maxAllowedStep++;

			if (act.Type == ActivityTypeEnum.User)
			{
				if (UserDefinedActivities == null || UserDefinedActivities.Count == 0)
					return AllowAllUserDefinedActivtitiesIfNoneIsSpecified;
				return UserDefinedActivities.Exists(a => a.TypeID == act.ActivityTypeID);
			}

			switch (actCategory)
			{
				case ActivityCategoryEnum.LongHoleProduction:
					return PossibleProductionActivities != null && Array.IndexOf(PossibleProductionActivities, act.Type) >= 0;
				default:
					return PossibleActivities != null && Array.IndexOf(PossibleActivities, act.Type) >= 0;
			}
		}

		/// <summary>
		/// Returns the activity times of an activity for editing
		/// </summary>
		/// <param name="actCategory">Requested activity category</param>
		/// <param name="actType">Requested activity type</param>
		/// <param name="typeID">Requested activity type ID</param>
		/// <returns>The activity times, or null</returns>
		public virtual ActivityTypeInfoForPresentation GetActivityTimes(ActivityCategoryEnum actCategory, ActivityTypeEnum actType, int typeID)
		{
			ActivityInfo info = null;
			if (actType == ActivityTypeEnum.User && UserDefinedActivities != null)
				info = UserDefinedActivities.Find(a => a.TypeID == typeID);
			if (info == null && ActivityInfoList != null)
				info = ActivityInfoList.Find(a => a.ActivityCategory == actCategory && a.ActivityType == actType && a.TypeID == typeID);
			if (info != null)
				return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, new List<DistributionInfoList>(info.ActivityTimes));
			if (PossibleActivities != null && Array.IndexOf(PossibleActivities, actType) >= 0 && ActivityTimes != null)
				return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, ActivityTimes);
			return null;
		}

		/// <summary>
		/// Returns the captions of an activity shown in the user interface
		/// </summary>
		/// <param name="captionType">The kind of caption</param>
		/// <param name="actInfo">The activity</param>
		/// <param name="activityPhase">The phase of the activity</param>
		/// <returns>The captions, or null</returns>
		public virtual List<string> GetGuiCaptions(GuiStringTypeEnum captionType, ActivityTypeInfoForPresentation actInfo, int activityPhase)
		{
			switch (captionType)
			{
				case GuiStringTypeEnum.GridRowCaptions:
					List<string> captions = new List<string>();
					int count = (actInfo.ActivityTimes == null) ? 1 : actInfo.ActivityTimes.Count;
					for (int i = 0; i < count; i++)
						captions.Add(count > 1 ? string.Format("Activity time {0}", i + 1) : "Activity time");
					return captions;
				case GuiStringTypeEnum.ActivityCaption:
					string caption = null;
					if (actInfo.ActivityType != ActivityTypeEnum.User)
						caption = PropertyNames.ResourceManager.GetString(string.Format("Activity_{0}_Name", actInfo.ActivityType));
					return new List<string>() { caption ?? actInfo.ActivityName ?? actInfo.ActivityType.ToString() };
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns a factor to divide the activity times with when they are printed
		/// </summary>
		public virtual double GetFactorForPrintingActivityTimes(GeneralSettings settings, ActivityTypeEnum actType, int typeID)
		{
			return 1.0;
		}

		/// <summary>
		/// Tells if the activity times of an activity type are printed in the same grid
		/// </summary>
		public virtual bool ShallPrintInSameGrid(ActivityTypeEnum actType)
		{
			return false;
		}
		#endregion

		#region face profiles and materials
		/// <summary>
		/// Removes a face profile from the activity times
		/// </summary>
		/// <param name="faceID">The id of the face profile</param>
		public virtual void RemoveFaceProfile(Guid faceID)
		{
			if (ActivityTimes != null)
				ActivityTimes.Remove4Face(faceID);
			if (ActivityInfoList != null)
			{
				for (int i = 0; i < ActivityInfoList.Count; i++)
					for (int j = 0; j < ActivityInfoList[i].ActivityTimes.Length; j++)
						ActivityInfoList[i].ActivityTimes[j].Remove4Face(faceID);
			}
		}

		/// <summary>
		/// Sets the active face profiles of the activity times
		/// </summary>
		/// <param name="list">The face profiles used in the simulation</param>
		public virtual void ChangeActiveFaceProfiles(FaceProfileList list)
		{
			if (ActivityTimes != null)
				SetActivityActiveState(ActivityTimes, list);
		}

		/// <summary>
		/// The face profile list has changed: activity times of removed profiles are removed
		/// </summary>
		/// <param name="list">The new face profile list</param>
		public virtual void FaceProfileListChange(FaceProfileList list)
		{
			if (ActivityTimes == null)
				return;
			List<Guid> profileList = ActivityTimes.GetFaceProfileIDs();
			if (profileList == null)
				return;
			for (int i = 0; i < profileList.Count; i++)
			{
				if (list.FindProfile(profileList[i]) == null)
					ActivityTimes.Remove4Face(profileList[i]);
			}
		}

		/// <summary>
		/// The material list has changed. The base vehicle holds no materials.
		/// </summary>
		internal virtual void MaterialListChange(MaterialList list)
		{
		}
		#endregion

		#region verification, settings and simulation
		/// <summary>
		/// Verifies the vehicle
		/// </summary>
		/// <param name="layout">The layout linked to the simulation</param>
		/// <param name="Error">The errors found</param>
		/// <returns>True if no error is found</returns>
		public virtual bool Verify(LayoutData layout, out string Error)
		{
			Error = "";
			if (MustHaveActivityTimes)
			{
				string err;
				if (ActivityTimes == null)
					Error += "The vehicle has no activity times!\n";
				else if (!ActivityTimes.Verify(out err))
					Error += err;
			}
			return Error == "";
		}

		/// <summary>
		/// Takes over the settings of another vehicle of the same type
		/// </summary>
		/// <param name="veh">The vehicle to take the settings from</param>
		internal virtual void UpdateFromOtherVehicle(MineVehicle veh)
		{
			ChansToRepairInWorkShop = veh.ChansToRepairInWorkShop;
			SpeedFlatAndDown = veh.SpeedFlatAndDown;
			SpeedUp = veh.SpeedUp;
			Acceleration = veh.Acceleration;
			Deceleration = veh.Deceleration;
			activityTimeType = veh.activityTimeType;
			if (veh.ActivityTimes != null)
				ActivityTimes = (DistributionInfoList)Cloner.Clone(veh.ActivityTimes);
		}

		/// <summary>
		/// Returns the speed of the vehicle at a grade
		/// </summary>
		/// <param name="grade">The grade in percent, positive uphill</param>
		/// <param name="empty">True if the vehicle is empty</param>
		/// <returns>The speed in meters per second</returns>
		public virtual double GetSpeedAtGrade(double grade, bool empty)
		{
			return grade > 0 ? SpeedUp : SpeedFlatAndDown;
		}

		/// <summary>
		/// Resets the calculation values used by the simulation
		/// </summary>
		public virtual void Reset()
		{
			WorkTime = 0;
			StatisticsMetersDeveloped = 0;
			outputCost = new VehicleOutputCostInfo();
		}

		/// <summary>
		/// Calculates the results of the vehicle after a simulation
		/// </summary>
		public void CalculateResults()
		{
			outputCost.TotalWorkHours = WorkTime / 3600.0;
		}

		/// <summary>
		/// Calculates the output costs of the vehicle
		/// </summary>
		public virtual void CalculateOutputCosts(DateTime start, DateTime end, double simulatedYears, SimulationResultsInfo sri, OperatorCostList opCosts, ShiftList shifts, ShiftExceptionsList exceptions)
		{
			outputCost = new VehicleOutputCostInfo();
			outputCost.TotalWorkHours = WorkTime / 3600.0;
		}

		/// <summary>
		/// Converts the output costs to another currency
		/// </summary>
		public void ConvertCosts(double factor, string oldCurrency, string newCurrency)
		{
			outputCost.InvestmentCost *= factor;
			outputCost.OperatorCost *= factor;
			outputCost.MaintenanceLabourCost *= factor;
		}

		/// <summary>
		/// Saves the data of a period (the work time)
		/// </summary>
		/// <param name="period">The period</param>
		/// <returns>The data</returns>
		public virtual byte[] SavePeriodicData(int period)
		{
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
			{
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, WorkTime);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Restores the data of a period saved by SavePeriodicData
		/// </summary>
		/// <param name="period">The period</param>
		/// <param name="data">The data</param>
		public virtual void LoadPeriodicData(int period, byte[] data)
		{
			if (data == null || data.Length == 0)
				return;
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
			{
				WorkTime = (double)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(stream);
			}
		}
		#endregion

		#region ISimStat Members
		/// <summary>
		/// Returns a statistics value of the vehicle
		/// </summary>
		public object GetValue(List<SyvoLia.Core.CommonInfo> treeInfo, int atIndex)
		{
			if (treeInfo != null && atIndex < treeInfo.Count && treeInfo[atIndex].GUID == WorkHoursGuid)
				return WorkTime / 3600.0;
			return null;
		}

		/// <summary>
		/// Returns the statistics structure of the vehicle
		/// </summary>
		public SyvoLia.Core.CommonInfoList GetStructure(List<SyvoLia.Core.CommonInfo> treeInfo, int atIndex, SyvoLia.Core.ReportType reportType)
		{
			if (treeInfo != null && atIndex < treeInfo.Count)
				return null;
			SyvoLia.Core.CommonInfoList infos = new SyvoLia.Core.CommonInfoList();
			infos.Add(new SyvoLia.Core.CommonInfo(SyvoLia.Core.InfoEnum.Variable, "Work hours", WorkHoursGuid, SyvoLia.Core.DirectionEnum.FromTopToBottom, null));
			return infos;
		}

		/// <summary>
		/// Sets a statistics value of the vehicle. The statistics of a vehicle are read only.
		/// </summary>
		public void SetValue(List<SyvoLia.Core.CommonInfo> treeInfo, int atIndex, object Value)
		{
			throw new Exception("No values can be set in this class!");
		}
		#endregion
	}
	#endregion

	#region region Continuous miner vehicle

	/// <summary>
	/// Class ContinuousMinerVehicle: The class handles the continuous miner vehicle.
	/// </summary>
	[Serializable]
	public class ContinuousMinerVehicle : MineVehicle, ISerializable
	{
		public DistributionInfoList LoadActivitySpeed;
		public DistributionInfoList BoltActivityTimes;
		public DistributionInfoList MeshActivityTimes;
		public DistributionInfoList ShotcreteActivityTimes;
		public double MaxCutLengthInMeters = 5;
		public int BufferCapacityInKilos = 1000;
		public bool WorkUntilCompleted = true;
		public static WorkSimplificationLevelForCMEnum CutLengthSimplifyLevel = WorkSimplificationLevelForCMEnum.TruckSizeAccurate;

		public ContinuousMinerVehicle(string name, int id)
			: base(name, id, VehicleTypeEnum.ContinuousMiner)
		{
			PossibleActivities = 
				new ActivityTypeEnum[] { ActivityTypeEnum.ContinuousMining, 
										 ActivityTypeEnum.LoadingTransport, 
										 ActivityTypeEnum.Bolting, 
										 ActivityTypeEnum.Meshing, 
										 ActivityTypeEnum.Shotcreting };

			ParalellActivities = new List<List<ActivityTypeEnum>>();
			List<ActivityTypeEnum> parList = new List<ActivityTypeEnum>();
			parList.Add(ActivityTypeEnum.ContinuousMining);
			parList.Add(ActivityTypeEnum.LoadingTransport);
			ParalellActivities.Add(parList);
			ChansToRepairInWorkShop = 0;

		}

		protected ContinuousMinerVehicle(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			ParalellActivities = new List<List<ActivityTypeEnum>>();
			List<ActivityTypeEnum> parList = new List<ActivityTypeEnum>();
			parList.Add(ActivityTypeEnum.ContinuousMining);
			parList.Add(ActivityTypeEnum.LoadingTransport);
			ParalellActivities.Add(parList);
			ChansToRepairInWorkShop = 0;
			PossibleActivities =
				new ActivityTypeEnum[] { ActivityTypeEnum.ContinuousMining, 
										 ActivityTypeEnum.LoadingTransport, 
										 ActivityTypeEnum.Bolting, 
										 ActivityTypeEnum.Meshing, 
										 ActivityTypeEnum.Shotcreting };
			int version = 0;
			try
			{
				version = info.GetInt32("cmVer");
			}
			catch { }
			switch (version)
			{
				case 0:
					try
					{
						LoadActivitySpeed = (DistributionInfoList)info.GetValue("cmLAS", typeof(DistributionInfoList));
						BoltActivityTimes = (DistributionInfoList)info.GetValue("cmBAT", typeof(DistributionInfoList));
						MeshActivityTimes = (DistributionInfoList)info.GetValue("cmMAT", typeof(DistributionInfoList));
					}
					catch { }
					break;
				case 1:
					try
					{
						LoadActivitySpeed = (DistributionInfoList)info.GetValue("cmLAS", typeof(DistributionInfoList));
						BoltActivityTimes = (DistributionInfoList)info.GetValue("cmBAT", typeof(DistributionInfoList));
						MeshActivityTimes = (DistributionInfoList)info.GetValue("cmMAT", typeof(DistributionInfoList));
						ShotcreteActivityTimes = (DistributionInfoList)info.GetValue("cmSAT", typeof(DistributionInfoList));
					}
					catch { }
					break;
				case 2:
					LoadActivitySpeed = (DistributionInfoList)info.GetValue("cmLAS", typeof(DistributionInfoList));
					BoltActivityTimes = (DistributionInfoList)info.GetValue("cmBAT", typeof(DistributionInfoList));
					MeshActivityTimes = (DistributionInfoList)info.GetValue("cmMAT", typeof(DistributionInfoList));
					ShotcreteActivityTimes = (DistributionInfoList)info.GetValue("cmSAT", typeof(DistributionInfoList));
					BufferCapacityInKilos = info.GetInt32("cmKPT");
					try
					{
						BufferCapacityInKilos = info.GetInt32("BC");
					}
					catch { }
					break;
				case 3:
					WorkUntilCompleted = info.GetBoolean("cmWUC");
					LoadActivitySpeed = (DistributionInfoList)info.GetValue("cmLAS", typeof(DistributionInfoList));
					BoltActivityTimes = (DistributionInfoList)info.GetValue("cmBAT", typeof(DistributionInfoList));
					MeshActivityTimes = (DistributionInfoList)info.GetValue("cmMAT", typeof(DistributionInfoList));
					ShotcreteActivityTimes = (DistributionInfoList)info.GetValue("cmSAT", typeof(DistributionInfoList));
					BufferCapacityInKilos = info.GetInt32("BC");
					MaxCutLengthInMeters = info.GetDouble("MCL");
					break;
				default:
					throw (new Exception("Not supported version for continuous miner vehicle class!"));
			}
			
			if (ActivityTimes != null)
			{
				ActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;
			}

			if (BoltActivityTimes != null)
			{
				BoltActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;
			}

			if (MeshActivityTimes != null)
			{
				MeshActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;
			}
			if (ShotcreteActivityTimes != null)
			{
				ShotcreteActivityTimes.ValueBasis = ValueBasisEnum.PerCubicMeter;
			}
			if (LoadActivitySpeed != null)
			{
				LoadActivitySpeed.ValueBasis = ValueBasisEnum.TonPerHour;
			}
		}
		
		//---------------------------------------------------------
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("cmVer", 3);
			info.AddValue("cmWUC", WorkUntilCompleted);
			info.AddValue("cmLAS", LoadActivitySpeed);
			info.AddValue("cmBAT", BoltActivityTimes);
			info.AddValue("cmMAT", MeshActivityTimes);
			info.AddValue("cmSAT", ShotcreteActivityTimes);
			info.AddValue("BC", BufferCapacityInKilos);
			info.AddValue("MCL", MaxCutLengthInMeters);
		}

		public override void Reset()
			{
			base.Reset();
			this.StatisticsMetersDeveloped = 0;
		}

		public override void RemoveFaceProfile(Guid faceID)
		{
			base.RemoveFaceProfile(faceID);
			if (BoltActivityTimes != null)
			{
				BoltActivityTimes.Remove4Face(faceID);
			}
			if (MeshActivityTimes != null)
			{
				MeshActivityTimes.Remove4Face(faceID);
			}
			if (ShotcreteActivityTimes != null)
			{
				ShotcreteActivityTimes.Remove4Face(faceID);
			}
		}
		//---------------------------------------------------------
		public override void ChangeActiveFaceProfiles(FaceProfileList list)
		{
			base.ChangeActiveFaceProfiles(list);
			if (BoltActivityTimes != null)
			{
				SetActivityActiveState(BoltActivityTimes, list);
			}
			if (MeshActivityTimes != null)
			{
				SetActivityActiveState(MeshActivityTimes, list);
			}
		}

		//---------------------------------------------------------
		public override bool CanVehiclePerformActivity(int area, ActivityCategoryEnum actCategory, Activity act, ObjectTypeEnum master, int ActivityPhase, RockTypeEnum rockType, out int maxAllowedStep)
		{
			bool canWork = base.CanVehiclePerformActivity(area, actCategory, act, master, ActivityPhase, rockType, out maxAllowedStep);
			if (canWork)
			{
				if (act.Type == ActivityTypeEnum.LoadingTransport)
				{
					int first = 0;
					int last = 1;
					if (rockType != RockTypeEnum.None)
					{
						first = (int)rockType;
						last = (int)rockType;
					}
					canWork = false;
					for (int rock = first; rock <= last && !canWork; rock++)
					{
						if (act.LTInfo[0, rock].TransportMethod == TransportMethodEnum.Loader2Truck ||
							act.LTInfo[1, rock].TransportMethod == TransportMethodEnum.Loader2Truck)
							canWork = true;

					}

				}
			}
			return canWork;
		}

		//---------------------------------------------------------
		public override ActivityTypeInfoForPresentation GetActivityTimes(ActivityCategoryEnum actCategory, ActivityTypeEnum actType, int typeID)
		{
			switch (actCategory)
			{
				case ActivityCategoryEnum.LongHoleProduction:
					return base.GetActivityTimes(actCategory, actType, typeID);
				case ActivityCategoryEnum.Development:
					switch (actType)
					{
						case ActivityTypeEnum.ContinuousMining:
							return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, ActivityTimes);
						case ActivityTypeEnum.LoadingTransport:
							return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, LoadActivitySpeed);
						case ActivityTypeEnum.Bolting:
							return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, BoltActivityTimes);
						case ActivityTypeEnum.Meshing:
							return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, MeshActivityTimes);
						case ActivityTypeEnum.Shotcreting:
							return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, ShotcreteActivityTimes);
					}
					break;
			}
			return null;
		}

		//---------------------------------------------------------
		public override List<string> GetGuiCaptions(GuiStringTypeEnum captionType, ActivityTypeInfoForPresentation actInfo, int activityPhase)
		{
			switch (captionType)
			{
				case GuiStringTypeEnum.GridRowCaptions:
					if (actInfo.ActivityType == ActivityTypeEnum.LoadingTransport)
					{
						return new List<string>() { "Load speed (ton/h)" };
					}
					return base.GetGuiCaptions(GuiStringTypeEnum.GridRowCaptions, actInfo, 0);
				case GuiStringTypeEnum.ActivityCaption:
					return base.GetGuiCaptions(captionType, actInfo, activityPhase);
				default:
					return null;
			}
		}

		//---------------------------------------------------------
		public override double GetFactorForPrintingActivityTimes(GeneralSettings settings, ActivityTypeEnum actType, int typeID)
		{
			if (actType == ActivityTypeEnum.LoadingTransport)
			{
				return settings.FactorMetricTonneToTonne;
			}
			return base.GetFactorForPrintingActivityTimes(settings, actType, typeID);
		}

		//---------------------------------------------------------
		public override DistributionInfo.DistributionEnum ActivityTimeType
		{
			get { return base.ActivityTimeType; }
			set
			{
				base.ActivityTimeType = value;
				if (ActivityTimes == null)
				{
					ActivityTimes = CreateActivityTimesType(true, value, ValueBasisEnum.PerMeter);
				}
				else
				{
					ActivityTimes.DistributionType = value;
				}
				if (LoadActivitySpeed == null)
				{
					LoadActivitySpeed = new DistributionInfoList(ValueBasisEnum.TonPerHour, false);
				}
				if (BoltActivityTimes == null)
				{
					BoltActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
				}
				if (MeshActivityTimes == null)
				{
					MeshActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
				}
				if (ShotcreteActivityTimes == null)
				{
					ShotcreteActivityTimes = new DistributionInfoList(ValueBasisEnum.PerCubicMeter, true);
				}
				LoadActivitySpeed.DistributionType = value;
				BoltActivityTimes.DistributionType = value;
				MeshActivityTimes.DistributionType = value;
				ShotcreteActivityTimes.DistributionType = value;
			}
		}

		//---------------------------------------------------------
		public override SupportedFeaturesEnum SupportedFeatures
		{
			get { return (SupportedFeaturesEnum)0x7FFFFFF8; }
		}
	}
	#endregion
	#region
	/// <summary>
	/// Class VectorTransforms: Class used for general 3D vector calculations
	/// </summary>
	[Serializable]
	public class VectorTransforms
	{
		public const int X = 0;
		public const int Y = 1;
		public const int Z = 2;

		public VectorTransforms()
		{
		}

		//---------------------------------------------------------
		public double[] AddVectors(double[] v1, double[] v2)
		{
			return new double[] { v1[0] + v2[0], v1[1] + v2[1], v1[2] + v2[2] };
		}

		//---------------------------------------------------------
		public double[] Sub(double[] v1, double[] v2)
		{
			return new double[] { v1[0] - v2[0], v1[1] - v2[1], v1[2] - v2[2] };
		}

		//---------------------------------------------------------
		public double[] Div(double[] v, double c)
		{
			return new double[3] { v[X] / c, v[Y] / c, v[Z] / c };
		}

		//---------------------------------------------------------
		public double[] Mul(double[] v, double c)
		{
			return new double[3] { v[X] * c, v[Y] * c, v[Z] * c };
		}

		//---------------------------------------------------------
		public double Abs(double[] v)
		{
			return Sqrt(Pow(v[X]) + Pow(v[Y]) + Pow(v[Z]));
		}

		//---------------------------------------------------------
		public double Abs(double c)
		{
			if (c < 0)
				return -c;
			return c;
		}

		//---------------------------------------------------------
		public double Pow(double c)
		{
			return c * c;
		}

		//---------------------------------------------------------
		public double Sqrt(double c)
		{
			return Math.Sqrt(c);
		}

		//---------------------------------------------------------
		public double Round(double c, int decimals)
		{
			try
			{
				return Convert.ToDouble(Decimal.Round((decimal)c, decimals));
			}
			catch
			{
			}
			return c;
		}

		//---------------------------------------------------------
		public double[] Neg(double[] v)
		{
			return new double[3] { -v[X], -v[Y], -v[Z] };
		}

		//---------------------------------------------------------
		public bool IsOdd(int c)
		{
			return (c % 2 != 0);
		}

		//---------------------------------------------------------
		public bool IsEven(int c)
		{
			return (c % 2 == 0);
		}

		//---------------------------------------------------------
		public double Radian(double degree)
		{
			return degree / 180.0 * Math.PI;
		}

		//---------------------------------------------------------
		public double Degree(double radian)
		{
			return radian * 180.0 / Math.PI;
		}

		//---------------------------------------------------------
		public bool ZeroVector(double[] v)
		{
			return (v[X] == 0.0)
				&& (v[Y] == 0.0)
				&& (v[Z] == 0.0);
		}

		//---------------------------------------------------------
		public bool Equals(double[] p1, double[] p2)
		{
			return p1[X] == p2[X] && p1[Y] == p2[Y] && p1[Z] == p2[Z];
		}

		//---------------------------------------------------------
		public bool GreaterThan(double[] p1, double[] p2, double c)
		{
			return Diff(p1[X], p2[X]) > c || Diff(p1[Y], p2[Y]) > c || Diff(p1[Z], p2[Z]) > c;
		}

		//---------------------------------------------------------
		public double Diff(double c1, double c2)
		{
			return Abs(c2 - c1);
		}

		//---------------------------------------------------------
		public double Diff(double[] p1, double[] p2)
		{
			if (Equals(p1, p2))
				return 0.0;
			return Abs(Sub(p2, p1));
		}

		//---------------------------------------------------------
		public double Diff(double[] p1, double[] p2, double[] p3)
		{
			if (Equals(p2, p3))
				return Diff(p1, p2);

			double[] P = Normalise(Sub(p3, p2));
			double[] Q = Sub(p1, p2);

			return Abs(CrossProduct(P, Q));
		}

		//---------------------------------------------------------
		public double[] Project(double[] p1, double[] p2, double[] p3)
		{
			/* Project p1 onto p2-p3 */
			double[] p2p3 = Sub(p3, p2);
			double[] p2p1 = Sub(p1, p2);

			double c = DotProduct(p2p1, p2p3);

			/* Must be greater then 0 and less then the line length
			 */
			if ((c <= 0) || (c >= DotProduct(p2p3, p2p3)))
				return null;

			double d = c / DotProduct(p2p3, p2p3);

			return AddVectors(p2, Mul(p2p3, d));
		}

		//---------------------------------------------------------
		public double[] CentrePoint(double[] p1, double[] p2, double distance)
		{
			return AddVectors(p1, Mul(Sub(p2, p1), distance));
		}

		//---------------------------------------------------------
		public double[] CentrePoint(double[] p1, double[] p2)
		{
			return Div(AddVectors(p1, p2), 2.0);
		}

		//---------------------------------------------------------
		public double[] Normalise(double[] v)
		{
			double l = Abs(v);
			if (l == 1.0 || l == 0.0)
				return v;
			return Div(v, l);
		}

		//---------------------------------------------------------
		public double Angle(double[] v1, double[] v2)
		{
			double nom = Abs(v1) * Abs(v2);

			if (nom > 0.0)
			{
				double iC = DotProduct(v1, v2) / nom;
				if (iC > 1)
				{
					iC = 1;
				}
				else if (iC < -1)
				{
					iC = -1;
				}
				return Math.Acos(iC);
			}

			return 0.0;
		}

		//---------------------------------------------------------
		public double GradeAngle(double[] p1, double[] p2)
		{
			double[] v = Sub(p2, p1);
			if (v[2] == 0)
			{
				return 0;
			}

			double angle;
			if (v[0] == 0 && v[1] == 0)
			{
				angle = Math.PI / 2.0;
			}
			else
			{
				double[] v2 = new double[] { v[0], v[1], 0 };
				angle = Angle(v, v2);
			}

			return (v[2] > 0) ? angle : -angle;
		}

		//---------------------------------------------------------
		public double GradeRatio(double[] p1, double[] p2)
		{
			double[] v = Sub(p2, p1);
			if (v[2] == 0)
			{
				return 0;
			}

			double ratio;
			if (v[0] == 0 && v[1] == 0)
			{
				ratio = 0;
			}
			else
			{
				double[] v2 = new double[] { v[0], v[1], 0 };
				ratio = v[2] / Abs(v2);
			}

			return ratio;
		}

		//---------------------------------------------------------
		#region Matrix ops.

		//---------------------------------------------------------
		public double[] CrossProduct(double[] P, double[] Q)
		{
			return new double[]
			{(P[1] * Q[2]) - (P[2] * Q[1]),
			 (P[2] * Q[0]) - (P[0] * Q[2]),
			 (P[0] * Q[1]) - (P[1] * Q[0])};
		}

		//---------------------------------------------------------
		public double DotProduct(double[] P, double[] Q)
		{
			return P[0] * Q[0] + P[1] * Q[1] + P[2] * Q[2];
		}

		//---------------------------------------------------------
		public double Determinant(double[][] m)
		{
			return m[0][0] * m[1][1] * m[2][2] + m[0][1] * m[1][2] * m[2][0] + m[0][2] * m[1][0] * m[2][1] - m[0][0] * m[1][2] * m[2][1] - m[0][1] * m[1][0] * m[2][2] - m[0][2] * m[1][1] * m[2][0];
		}
		#endregion


		//---------------------------------------------------------
		public double[] Project(double[] v, int plane)
		{
			double[] v2 = new double[] { v[X], v[Y], v[Z] };
			v2[plane] = 0.0;
			return v2;
		}

		//---------------------------------------------------------
		public double[] Unproject(double[] object2D, double[] aX, double[] aY, double[] origin)
		{
			return new double[3]{object2D[0]*aX[X] + object2D[1]*aY[X] + origin[X],
			                     object2D[0]*aX[Y] + object2D[1]*aY[Y] + origin[Y],
			                     object2D[0]*aX[Z] + object2D[1]*aY[Z] + origin[Z]};
		}

		//---------------------------------------------------------
		public double[] Orthogonal(double[] v, double[] p1, double[] p2)
		{
			return Normalise(CrossProduct(v, Sub(p2, p1)));
		}

		//---------------------------------------------------------
		public double[] Orthogonal(double[] v1, double[] v2)
		{
			return Normalise(CrossProduct(v1, v2));
		}

		//---------------------------------------------------------
		public double[] Normal(double[] p1, double[] p2, double[] p3)
		{
			return Normalise(CrossProduct(Sub(p2, p1), Sub(p3, p2)));
		}

		//---------------------------------------------------------
		public double[] Tangent(double[] v1, double[] v2)
		{
			return Normalise(AddVectors(Normalise(v1), Normalise(v2)));
		}

		//---------------------------------------------------------
		public double[] RotateZAxis(double[] v, double radian)
		{
			return new double[] {v[0] * Math.Cos(radian) - v[1] * Math.Sin(radian), 
								v[0] * Math.Sin(radian) + v[1] * Math.Cos(radian), 
								v[2]};
		}

		//---------------------------------------------------------
		public double[] RotateXAxis(double[] v, double radian)
		{
			return new double[] {v[0], 
								v[1] * Math.Cos(radian) - v[2] * Math.Sin(radian), 
								v[1] * Math.Sin(radian) + v[2] * Math.Cos(radian)};
		}
	}
	#endregion

	#region Events

	#region class SceneEvent
	public class SceneEvent
	{ 
		/// <summary>
		/// The action performed bye the sender
		/// </summary>
		public EventType ActionPerformed;

		/// <summary>
		/// Only in the case of removed - Types that should be removed
		/// </summary>
		public EventSet SubjectScope;

		/// <summary>
		/// The SceneElement that the event acts on
		/// </summary>
		public SceneElement Subject;

		public SceneGraph Sender;
		
		/// <summary>
		/// Simple constructor 
		/// </summary>
		public SceneEvent(EventType action)
		{
			this.ActionPerformed = action;
			this.SubjectScope = SceneEvent.EventSet.Any;
			this.Subject = null;
		}
		
		/// <summary>
		/// General constructor
		/// </summary>
		public SceneEvent(EventSet subjectScope, EventType action, SceneElement subject)
		{
			this.ActionPerformed = action;
			this.SubjectScope = subjectScope;
			this.Subject = subject;
		}

		public enum EventType
		{
			Add,
			Remove,
			Modify,
			ClearAll,
			Refresh,
			Added = Add,
			Removed = Remove,
			Modified = Modify,
			Cleared = ClearAll
		}

		public enum EventSet
		{
			Sections,
			Installations,
			Sites,
			Surroundings,
			BlockModels,
			Vehicles,
			Any,
			Selection,
			ModelContent,
			ActualSection,
			ActualObject,
			Elements = Sections,
			Traffic = Installations
		}
	}
	#endregion
	#endregion

	#region graph
	/// <summary>
	/// Class Graph
	/// </summary>
	[Serializable]
	public class Graph : ISerializable, IOwnedDataSerializable
	{
		public bool DataSaved;
		public Guid LoadedSectionID;
		public string Handle;
		public Guid LayerID;
		public bool Selected;

		// For struchuring into undirected/directed graphs (routing)
		public Graph Predecessor;
		public double Weight;

		protected VectorTransforms math = VectorSpace.LinearAlgebra();
		public Section Section;

		// Graph must be owned by simscene object. This id is only used during 
		// serialization and deserialization to ensure referential integrity.
		private Guid mID;
		private bool unreal, traversed;
		private Layer layerObj;
		private float[] colour;

		public Graph()
		{
			mID = Guid.NewGuid();
			colour = new float[4];
		}

		#region Serialization
		//---------------------------------------------------------
		protected Graph(SerializationInfo info, StreamingContext context)
		{
			int version = info.GetInt32("graphVersion");
			switch (version)
			{
				case 1:
					mID = Helper.CreateGuidFromID(info.GetInt32("graphID"));
					Handle = info.GetString("graphHandle");
					Weight = info.GetDouble("graphWeight");
					LoadedSectionID = Helper.CreateGuidFromID(info.GetInt32("graphSectionID"));
					traversed = info.GetBoolean("graphTraversed");
					break;
				case 2:
				case 3:
					unreal = info.GetBoolean("graphUnreal");
					goto case 1;
				case 4:
					byte[] data = (byte[])info.GetValue("grdata", typeof(byte[]));
					SerializationReader reader = new SerializationReader(data);
					Deserialize(reader, null);
					reader.Close();
					break;
				default:
					throw (new Exception("Not supported version for graph class!"));
			}
		}

		//---------------------------------------------------------
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("graphVersion", 4);
			SerializationWriter writer = new SerializationWriter();
			Serialize(writer, null);
			info.AddValue("grdata", writer.ToArray());
			writer.Close();
		}

		//---------------------------------------------------------
		public virtual void SetReferences(Dictionary<Guid, Section> sections, ElementList graphObjects)
		{
			Section section;
			if (sections != null && LoadedSectionID != Guid.Empty && sections.TryGetValue(LoadedSectionID, out section))
			{
				this.Section = section;
			}
		}

		//---------------------------------------------------------
		public virtual void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}

		//---------------------------------------------------------
		public virtual void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}

		//---------------------------------------------------------
		private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized((Int16)4);
			writer.Write(mID);
			writer.Write(Handle);
			writer.Write(LayerID);
			if (Section == null)
				writer.Write(Guid.Empty);
			else
				writer.Write(Section.ID);
			writer.Write(traversed);
			writer.Write(unreal);
			if (layerObj != null)
				layerObj.AddElementID(this);
		}

		//---------------------------------------------------------
		private void Deserialize(SerializationReader reader, object context)
		{
			Int16 version = reader.ReadOptimizedInt16();
			switch (version)
			{
				case 1:
					mID = Helper.CreateGuidFromID(reader.ReadInt32());
					Handle = reader.ReadString();
					string layerHandle = reader.ReadString();
					LoadedSectionID = Helper.CreateGuidFromID(reader.ReadInt32());
					traversed = reader.ReadBoolean();
					unreal = reader.ReadBoolean();
					break;
				case 2:
					mID = Helper.CreateGuidFromID(reader.ReadInt32());
					Handle = reader.ReadString();
					LayerID = Helper.CreateGuidFromID(reader.ReadOptimizedInt32());
					LoadedSectionID = Helper.CreateGuidFromID(reader.ReadInt32());
					traversed = reader.ReadBoolean();
					unreal = reader.ReadBoolean();
					break;
				case 3:
					mID = Helper.CreateGuidFromID(reader.ReadInt32());
					Handle = reader.ReadString();
					LayerID = Helper.CreateGuidFromID(reader.ReadInt32());
					LoadedSectionID = Helper.CreateGuidFromID(reader.ReadInt32());
					traversed = reader.ReadBoolean();
					unreal = reader.ReadBoolean();
					break;
				case 4:
					mID = reader.ReadGuid();
					Handle = reader.ReadString();
					LayerID = reader.ReadGuid();
					LoadedSectionID = reader.ReadGuid();
					traversed = reader.ReadBoolean();
					unreal = reader.ReadBoolean();
					break;
			}
		}
		#endregion Serialization

		//---------------------------------------------------------
		public bool Open()
		{
			bool bOpen = !traversed;
			traversed = true;
			return bOpen;
		}

		//---------------------------------------------------------
		public void Close()
		{
			traversed = false;
		}

		//---------------------------------------------------------
		public virtual bool IsEnabled()
		{
			return (Section == null || Section.Visible) &&
				(layerObj == null || layerObj.IsVisible());
		}

		//---------------------------------------------------------
		public virtual bool IsDisabled()
		{
			return Section != null ? Section.Disabled : false;
		}

		//---------------------------------------------------------
		public bool IsVisible()
		{
			return !unreal;
		}

		//---------------------------------------------------------
		public void SetVisible(bool visible)
		{
			unreal = !visible;
		}

		//---------------------------------------------------------
		public virtual bool Equals(Graph element)
		{
			return Handle == null || element.Handle == null || Handle.Equals(element.Handle);
		}

		//---------------------------------------------------------
		public void GenerateNewID2()
		{
			mID = Guid.NewGuid();
		}

		//---------------------------------------------------------
		public void SetID(Guid id)
		{
			mID = id;
		}

		//---------------------------------------------------------
		public Layer Layer
		{
			get { return layerObj; }
			set { layerObj = value; }
		}

		//---------------------------------------------------------
		public float[] Colour
		{
			get { return colour; }
			set 
			{ 
				if (colour == null)
					colour = new float[4];
				colour[0] = value[0];
				colour[1] = value[1];
				colour[2] = value[2];
				colour[3] = value[3];
			}
		}

		//---------------------------------------------------------
		public Guid ID
		{
			get { return mID; }
		}
	}
	#endregion
}
