using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SyvoLia.Core;
using System.Linq;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Simulation object of type Other vehicle. Example transport truck
    /// </summary>
    [Serializable]
    public class OtherVehicle : MineVehicle, ISerializable
    {
        public DistributionInfoList OtherActivityTimes;

        public OtherVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.Other)
        {
            this.PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Other, ActivityTypeEnum.Blasting };
            this.PossibleProductionActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Other, ActivityTypeEnum.Blasting, ActivityTypeEnum.User };
        }
        protected OtherVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int version = 0;
            try
            {
                version = info.GetInt32("oV");
            }
            catch { }
            PossibleProductionActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Other, ActivityTypeEnum.Blasting, ActivityTypeEnum.User };

            switch (version)
            {
                case 1:
                    try
                    {
                        this.UserDefinedActivities = (System.Collections.Generic.List<ActivityInfoForUserActivity>)info.GetValue("AIPAT", typeof(List<ActivityInfoForUserActivity>));
                    }
                    catch { }
                    this.AllowAllUserDefinedActivtitiesIfNoneIsSpecified = true;
                    PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Other, ActivityTypeEnum.Blasting };
                    break;
                case 2:
                    PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Other, ActivityTypeEnum.Blasting };
                    break;
                case 3:
                    this.OtherActivityTimes = (DistributionInfoList)info.GetValue("OAT", typeof(DistributionInfoList));
                    break;
                case 0:
                    break;
                default:
                    throw new Exception("Not supported version for other type vehicle class!");
            }
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("oV", 3);
            info.AddValue("OAT", this.OtherActivityTimes);
        }

        public override ActivityTypeInfoForPresentation GetActivityTimes(ActivityCategoryEnum actCategory, ActivityTypeEnum actType, int typeID)
        {
            switch (actCategory)
            {
                case ActivityCategoryEnum.LongHoleProduction:
                    return base.GetActivityTimes(actCategory, actType, typeID);
                case ActivityCategoryEnum.Development:
                    switch (actType)
                    {
                        case ActivityTypeEnum.Blasting:
                            {
                                if (this.ActivityTimes == null)
                                {
                                    this.ActivityTimes = this.CreateActivityTimesType(true, this.ActivityTimeType, ValueBasisEnum.AsSet);
                                }
                                return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, this.ActivityTimes);
                            }
                        case ActivityTypeEnum.Other:
                            {
                                if (this.OtherActivityTimes == null)
                                {
                                    this.OtherActivityTimes = this.CreateActivityTimesType(true, this.ActivityTimeType, ValueBasisEnum.PerMeter);
                                }
                                return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, this.OtherActivityTimes);
                            }
                        case ActivityTypeEnum.User:
                            return base.GetActivityTimes(actCategory, actType, typeID);
                        default:
                            break;
                    }
                    break;
            }
            return null;
        }

        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get => base.ActivityTimeType;
            set
            {
                base.ActivityTimeType = value;

                if (this.ActivityTimes == null)
                {
                    this.ActivityTimes = this.CreateActivityTimesType(true, value, ValueBasisEnum.AsSet);
                }
                else
                {
                    this.ActivityTimes.DistributionType = value;
                }

                if (this.OtherActivityTimes == null)
                {
                    this.OtherActivityTimes = this.CreateActivityTimesType(true, value, ValueBasisEnum.PerMeter);
                }
                else
                {
                    this.OtherActivityTimes.DistributionType = value;
                }
            }
        }

        public override SupportedFeaturesEnum SupportedFeatures => (SupportedFeaturesEnum)(int.MaxValue - 1 - 4);
    }

    /// <summary>
    /// Simulation object of type Water vehicle. Example a water truck
    /// </summary>
    [Serializable]
    public class WaterVehicle : MineVehicle, ISerializable
    {
        /// <summary>
        /// Water cleaning activity times.
        /// </summary>
        public DistributionInfoList WaterCleaningActivityTimes;

        /// <summary>
        /// Water container fill time in seconds.
        /// </summary>
        private int fillTimeInSeconds;

        /// <summary>
        /// Indicates if the water tank has unlimited capacity.
        /// </summary>
        public bool UnlimitedWaterCapacity = true;

        /// <summary>
        /// Constructor for a water vehicle.
        /// </summary>
        /// <param name="name">Name of the vehicle.</param>
        /// <param name="id">Id.</param>
        public WaterVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.WaterVehicle)
        {
            this.PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Washing, ActivityTypeEnum.WaterCleaning };
        }

        /// <summary>
        /// Constructor for a water vehicle (deserialization).
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected WaterVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int version = 0;
            try
            {
                version = info.GetInt32("wvVersion");
            }
            catch { }
            switch (version)
            {
                case 1:
                    try
                    {
                        this.fillTimeInSeconds = info.GetInt32("wvFill");
                        this.WaterCleaningActivityTimes = (DistributionInfoList)info.GetValue("WCTimes", typeof(DistributionInfoList));
                        this.UnlimitedWaterCapacity = info.GetBoolean("wvUnlimited");
                    }
                    catch { }
                    break;
                default:
                    throw new Exception("Not supported version for water vehicle class!");
            }
        }

        /// <summary>
        /// Serialization function that stores the object data in th info SerializationInfo class object.
        /// Is called by the serialization mechanism. 
        /// </summary>
        /// <param name="info">SerializationInfo class object.</param>
        /// <param name="context">not used.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("wvVersion", 1);
            info.AddValue("wvFill", this.fillTimeInSeconds);
            info.AddValue("WCTimes", this.WaterCleaningActivityTimes);
            info.AddValue("wvUnlimited", this.UnlimitedWaterCapacity);
        }

        /// <summary>
        /// The face is removed and the values in all activity times are processed.
        /// </summary>
        /// <param name="faceID">Face to be removed.</param>
        public override void RemoveFaceProfile(Guid faceID)
        {
            base.RemoveFaceProfile(faceID);
            if (this.WaterCleaningActivityTimes != null)
                this.WaterCleaningActivityTimes.Remove4Face(faceID);
        }

        /// <summary>
        /// Update of the face-lists for face valid for this activity.
        /// </summary>
        /// <param name="list">List of all face profiles in the system.</param>
        public override void ChangeActiveFaceProfiles(FaceProfileList list)
        {
            base.ChangeActiveFaceProfiles(list);
            if (this.WaterCleaningActivityTimes != null) base.SetActivityActiveState(this.WaterCleaningActivityTimes, list);
        }

        /// <summary>
        /// Returns the ActivityTypeInfoForPresentation object for the selected activity.
        /// </summary>
        /// <param name="actCategory">Requested activity category.</param>
        /// <param name="actType">Requested activity type.</param>
        /// <param name="typeID">Requested activity typeType.</param>
        /// <returns>Found ActivityTypeInfoForPresentation object, if any. Otherwise null.</returns>
        public override ActivityTypeInfoForPresentation GetActivityTimes(ActivityCategoryEnum actCategory, ActivityTypeEnum actType, int typeID)
        {
            switch (actCategory)
            {
                case ActivityCategoryEnum.LongHoleProduction:
                    return base.GetActivityTimes(actCategory, actType, typeID);
                case ActivityCategoryEnum.Development:
                    switch (actType)
                    {
                        case ActivityTypeEnum.Washing:
                            return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, this.ActivityTimes);
                        case ActivityTypeEnum.WaterCleaning:
                            if (this.WaterCleaningActivityTimes == null)
                            {
                                this.WaterCleaningActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                            }
                            return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, this.WaterCleaningActivityTimes);
                        default:
                            break;
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// Fill time for the water container.
        /// </summary>
        public int FillTimeInSeconds
        {
            get { return this.fillTimeInSeconds; }
            set
            {
                if (value < 0)
                    throw new Exception("Fill time must be 0 or above!");
                this.fillTimeInSeconds = value;
            }
        }

        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get => base.ActivityTimeType;
            set
            {
                base.ActivityTimeType = value;

                if (this.ActivityTimes == null)
                {
                    this.ActivityTimes = this.CreateActivityTimesType(true, value, ValueBasisEnum.PerMeter);
                }
                else
                {
                    this.ActivityTimes.DistributionType = value;
                }


                if (this.WaterCleaningActivityTimes == null)
                {
                    this.WaterCleaningActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                }
                if (this.WaterCleaningActivityTimes != null)
                    this.WaterCleaningActivityTimes.DistributionType = value;
            }
        }

        public override SupportedFeaturesEnum SupportedFeatures => (SupportedFeaturesEnum)(int.MaxValue - 1 - 2);
    }

    /// <summary>
    /// Simulation object of type Multi functional vehicle. Example a "Boomer" capable of drilling holes and bolting.
    /// </summary>
    [Serializable]
    public class MultiFunctionalVehicle : MineVehicle, ISerializable
    {
        /// <summary>
        /// Version of the loaded data, used after deserialization.
        /// </summary>
        private int loadedVersion;

        /// <summary>
        /// A list of functions. This also defines what the multi functional vehicle can do.
        /// </summary>
        public FunctionList Functions = new FunctionList();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        public MultiFunctionalVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.MultiFunctional)
        {
            this.PossibleActivities = null;
        }

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected MultiFunctionalVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int version = 0;
            try
            {
                version = info.GetInt32("mfVersion");
            }
            catch { }
            this.loadedVersion = version;
            switch (version)
            {
                case 1:
                    try
                    {
                        this.Functions = (FunctionList)info.GetValue("mfFunctions", typeof(FunctionList));
                        if (this.Functions != null)
                        {
                            for (int i = 0; i < this.Functions.Count; i++)
                                this.Functions[i].ActivityTimeType =
                                    (Activity.ActivityTimeTypeEnum)Activity.GetDefaultValueBasis(ActivityCategoryEnum.Development, this.Functions[i].FunctionType);
                        }
                    }
                    catch { }
                    break;
                case 2:
                case 3:
                    try
                    {
                        this.Functions = (FunctionList)info.GetValue("mfFunctions", typeof(FunctionList));
                    }
                    catch { }
                    break;
                default:
                    throw new Exception("Not supported version for multi functional vehicle class!");
            }
        }

        /// <summary>
        /// Serialization function that stores the object data in th info SerializationInfo class object.
        /// Is called by the serialization mechanism. 
        /// </summary>
        /// <param name="info">SerializationInfo class object.</param>
        /// <param name="context">not used.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("mfVersion", 3);
            info.AddValue("mfFunctions", this.Functions);
        }

        /// <summary>
        /// Function that is called after deserialization. This version does not contain the property AllowedActivities anymore,
        /// thus the allowed activities from this property has to be updated into the PossibleActivities property.
        /// </summary>
        /// <param name="context">Context of serialization not used.</param>
        [OnDeserialized]
        private void AfterDeserialization(System.Runtime.Serialization.StreamingContext context)
        {
            if (this.loadedVersion <= 2)
            {
                List<ActivityInfo> allowed = new List<ActivityInfo>();
                for (int i = 0; i < this.Functions.Count; i++)
                    allowed.Add(new ActivityInfo(
                        ActivityCategoryEnum.Development,
                        this.Functions[i].FunctionType,
                        this.Functions[i].TypeID,
                        ObjectTypeEnum.Master));
                this.SetAllowedActivities(allowed);
            }
        }

        /// <summary>
        /// Function for verifying that data has a reasonable value.
        /// </summary>
        /// <param name="layout">The layout linked to the simulation.</param>
        /// <param name="Error">Error message indicating problems.</param>
        /// <returns>True if no problems are found.</returns>
        public override bool Verify(LayoutData layout, out string Error)
        {
            this.MustHaveActivityTimes = false;
            if (!base.Verify(layout, out Error))
                return false;
            if (this.PossibleActivities == null)
                Error += "The multi functional vehicle must have at least one possible function!\n";
            if (Error != "")
                return false;
            return true;
        }

        /// <summary>
        /// Resets all calculation values, mostly used by the simulation engine.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            if (this.Functions != null)
            {
                for (int i = 0; i < this.Functions.Count; i++)
                    this.Functions[i].Reset();
            }
        }

        /// <summary>
        /// Returns true if the vehicle has the stated function.
        /// </summary>
        /// <param name="actType">Activity type requested.</param>
        /// <param name="objectType">Requested object type (master or slave).</param>
        /// <param name="actTypeID">Requested activity type ID.</param>
        /// <returns>True if vehicle has the requested function.</returns>
        public bool HasFunction(ActivityTypeEnum actType, ObjectTypeEnum objectType, int actTypeID)
        {
            FunctionInfo fi = this.Functions.Find(f => f.FunctionType == actType &&
                ((objectType == ObjectTypeEnum.Master && f.SubFunctions != FunctionInfo.SubTypeEnum.Slave) ||
                (objectType == ObjectTypeEnum.Slave && f.SubFunctions != FunctionInfo.SubTypeEnum.Master)) &&
                (f.FunctionType != ActivityTypeEnum.User || f.TypeID == actTypeID));
            return (!(fi is null));
        }

        /// <summary>
        /// Sets the list of possible activities for this multi functional vehicle.
        /// </summary>
        /// <param name="actList">List of possible activities.</param>
        public void SetAllowedActivities(List<ActivityInfo> actList)
        {
            List<ActivityInfo> userDefinedActivities = actList.Where(o => o.ActivityType == ActivityTypeEnum.User).ToList();

            int userActivityCount = (actList.Count - (userDefinedActivities == null ? 0 : userDefinedActivities.Count));
            this.PossibleActivities = new ActivityTypeEnum[userActivityCount];

            // Update possible activites
            this.PossibleActivities = actList.Where(o => !(o.ActivityType == ActivityTypeEnum.User)).
                Select(o => o.ActivityType).Distinct().ToArray();

            // User defined activity types are added to a list
            if (userDefinedActivities != null && userDefinedActivities.Count > 0)
            {
                for (int i = 0; i < userDefinedActivities.Count; i++)
                    AddAllowedActivity(new ActivityInfoForUserActivity(userDefinedActivities[i]));
            }

            // Remove UserDefinedActivities not allowed anymore
            List<int> typeIdList = userDefinedActivities.Select(o => o.TypeID).ToList<int>();
            var removeList = UserDefinedActivities.Where(o => !typeIdList.Contains(o.TypeID)).Select(o => o.TypeID);
            UserDefinedActivities.RemoveAll(a => removeList.Contains(a.TypeID));
        }

        /// <summary>
        /// Event method called when the face profile list has changed.
        /// </summary>
        /// <param name="list">The list in question.</param>
        public override void FaceProfileListChange(FaceProfileList list)
        {
            this.Functions.FaceProfileListChange(list);
            base.FaceProfileListChange(list);
        }

        /// <summary>
        /// Removal of face profile (due to deletion of a road).
        /// </summary>
        /// <param name="faceID">ID of the face profile to remove.</param>
        public override void RemoveFaceProfile(Guid faceID)
        {
            base.RemoveFaceProfile(faceID);
            this.Functions.RemoveFaceProfile(faceID);
        }

        /// <summary>
        /// Update of the face-lists for face valid for this activity.
        /// </summary>
        /// <param name="list">List of all face profiles in the system.</param>
        public override void ChangeActiveFaceProfiles(FaceProfileList list)
        {
            base.ChangeActiveFaceProfiles(list);
            this.Functions.ChangeActiveFaceProfiles(list);
        }

        /// <summary>
        /// Is used to transfer values from another vehicle.
        /// </summary>
        /// <param name="veh">Vehicle to get values from.</param>
        internal override void UpdateFromOtherVehicle(MineVehicle veh)
        {
            base.UpdateFromOtherVehicle(veh);

            MultiFunctionalVehicle mfv = (MultiFunctionalVehicle)veh;
            int index;

            // see if we have an opened function, which is not opened on the new vehicle
            bool possibleActivitiesReset = false;
            for (index = 0; index < this.Functions.Count; index++)
            {
                if (mfv.Functions.GetFunction(this.Functions[index].FunctionType, this.Functions[index].TypeID) == null)
                {
                    // we have a function which is older...remove it
                    possibleActivitiesReset = true;
                    this.Functions.RemoveAt(index--);
                }
            }

            FunctionInfo fi = null;
            for (index = 0; index < mfv.Functions.Count; index++)
            {
                fi = this.Functions.GetFunction(mfv.Functions[index].FunctionType, mfv.Functions[index].TypeID);

                if (fi == null)
                {
                    // a new function
                    this.Functions.Add((FunctionInfo)Cloner.Clone(mfv.Functions[index]));
                    possibleActivitiesReset = true;
                }
                else if (fi.FunctionType == ActivityTypeEnum.Bolting && !(fi is FunctionInfoBolting))
                {
                    // transition needed since the old version was of FunctionInfo class instead of FunctionInfoBolting class
                    this.Functions[this.Functions.IndexOf(fi)] = (FunctionInfo)Cloner.Clone(mfv.Functions[index]);
                }
            }

            // Update allowed subfunctions, i.e. Master/Slave.
            for (index = 0; index < mfv.Functions.Count; index++)
            {
                fi = this.Functions.GetFunction(mfv.Functions[index].FunctionType, mfv.Functions[index].TypeID);

                if (fi.SubFunctions != mfv.Functions[index].SubFunctions)
                {
                    fi.SubFunctions = mfv.Functions[index].SubFunctions;
                    possibleActivitiesReset = true;
                }
            }

            // If any function has been added, or any sub-function has changed, the possible activites should be recalculated.
            if (possibleActivitiesReset)
            {
                List<ActivityInfo> allowed = new List<ActivityInfo>();
                for (index = 0; index < this.Functions.Count; index++)
                    allowed.Add(new ActivityInfo(ActivityCategoryEnum.Development,
                        this.Functions[index].FunctionType,
                        this.Functions[index].TypeID,
                        ObjectTypeEnum.Master));
                this.SetAllowedActivities(allowed);
            }
        }

        /// <summary>
        /// Function for checking if a vehicle can work in a suggested area.
        /// Also checks so that the vehicle can perform the assigned activity.
        /// </summary>
        /// <param name="area">Area where the vehicle wants to work.</param>
        /// <param name="actCategory">Category of activity.</param>
        /// <param name="act">Activity requested.</param>
        /// <param name="master">If the vehicle is alone or acting slave or master.</param>
        /// <param name="ActivityPhase">What part of the cycle the activity is in (for calculations).</param>
        /// <param name="rockType">Current rock type.</param>
        /// <param name="maxAllowedStep">If the area is beneath then limit what is allowed.</param>
        /// <returns>True if the vehicle can perform the activities in the requested area.</returns>
        public override bool CanVehiclePerformActivity(int area, ActivityCategoryEnum actCategory, Activity act, ObjectTypeEnum master, int ActivityPhase, RockTypeEnum rockType, out int maxAllowedStep)
        {
            maxAllowedStep = 0;
            if (this.Functions != null)
            {
                int index = 0;
                for (; index < this.Functions.Count; index++)
                    if (this.Functions[index].FunctionType == act.Type)
                        break;

                // If the function is found
                if (index < this.Functions.Count)
                {
                    if (this.Functions[index].SubFunctions == FunctionInfo.SubTypeEnum.Both ||
                        (this.Functions[index].SubFunctions == FunctionInfo.SubTypeEnum.Master && master == ObjectTypeEnum.Master) ||
                        (this.Functions[index].SubFunctions == FunctionInfo.SubTypeEnum.Slave && master == ObjectTypeEnum.Slave))
                    {
                        if (!CanWorkInArea(area))
                            return false;

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the ActivityTypeInfoForPresentation object for the selected activity.
        /// </summary>
        /// <param name="actCategory">Requested activity category.</param>
        /// <param name="actType">Requested activity type.</param>
        /// <param name="typeID">Requested activity typeType.</param>
        /// <returns>Found ActivityTypeInfoForPresentation object, if any. Otherwise null.</returns>
        public override ActivityTypeInfoForPresentation GetActivityTimes(ActivityCategoryEnum actCategory, ActivityTypeEnum actType, int typeID)
        {
            FunctionInfo fi = this.Functions.Find(fis => fis.FunctionType == actType && fis.TypeID == typeID);
            if (fi != null)
            {
                // Make sure all activity times has correct valuebasis
                for (int i = 0; i < fi.ActivityTimes.Length; i++)
                    fi.ActivityTimes[i].ValueBasis = (ValueBasisEnum)fi.ActivityTimeType;
                ActivityTypeInfoForPresentation atifp = new ActivityTypeInfoForPresentation(actCategory, actType, typeID, fi);
                return atifp;
            }
            return null;
        }

        /// <summary>
        /// Returns or sets if the vehicle has unlimited capacity.
        /// </summary>
        public bool UnlimitedCapacity
        {
            get
            {
                FunctionInfo fi = this.Functions.GetFunction(ActivityTypeEnum.Shotcreting, 0);
                if (fi == null)
                    return true;
                return ((FunctionInfoShotcrete)fi).UnlimitedCapacity;
            }
            set
            {
                FunctionInfo fi = this.Functions.GetFunction(ActivityTypeEnum.Shotcreting, 0);
                if (fi != null)
                    ((FunctionInfoShotcrete)fi).UnlimitedCapacity = value;
            }
        }

        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                if (this.Functions != null && this.Functions.Count > 0)
                    return this.Functions[0].ActivityTimes[0].DistributionType;
                return DistributionInfo.DistributionEnum.Triangular;
            }
            set
            {
                base.ActivityTimeType = value;
                for (int i = 0; i < this.Functions.Count; i++)
                    for (int j = 0; j < this.Functions[i].ActivityTimes.Length; j++)
                    {
                        if (this.Functions[i].ActivityTimes[j] == null)
                            this.Functions[i].ActivityTimes[j] = new DistributionInfoList((ValueBasisEnum)this.Functions[i].ActivityTimeType, true);
                        if (this.Functions[i].ActivityTimes[j] != null)
                            this.Functions[i].ActivityTimes[j].DistributionType = value;
                    }
            }
        }
        public override SupportedFeaturesEnum SupportedFeatures => (SupportedFeaturesEnum)(int.MaxValue - 1 - 2);
    }

    /// <summary>
    /// Simulation object of type LongHole vehicle.
    /// </summary>
    [Serializable]
    public class LongHoleVehicle : MineVehicle, ISerializable
    {
        /// <summary>
        /// Version that loaded data must be converted from after deserialization, 0 if none.
        /// </summary>
        protected int ConversionRequiredFromVersion;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        public LongHoleVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.LongHole)
        {
            this.PossibleActivities = null;
            this.PossibleProductionActivities = new ActivityTypeEnum[] { ActivityTypeEnum.LongHoleDrilling, ActivityTypeEnum.Redrill };
        }

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LongHoleVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.PossibleActivities = null;
            this.PossibleProductionActivities = new ActivityTypeEnum[] { ActivityTypeEnum.LongHoleDrilling, ActivityTypeEnum.Redrill };
            int version = 0;
            try
            {
                version = info.GetInt32("lhVer");
            }
            catch { }
            switch (version)
            {
                case 1:
                case 2:
                    // Set flag for deserialize conversion routine.
                    this.ConversionRequiredFromVersion = 1;
                    break;
                case 3:
                    break;
                default:
                    throw new Exception("Not supported version for long hole drill rig vehicle class!");
            }
        }

        /// <summary>
        /// Serialization function that stores the object data in th info SerializationInfo class object.
        /// Is called by the serialization mechanism. 
        /// </summary>
        /// <param name="info">SerializationInfo class object.</param>
        /// <param name="context">not used.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("lhVer", 3);
        }

        protected override void OnDeserialized()
        {
            ActivityInfo act = null;
            // Backwards compatibility with files saved by older versions
            if (this.tempDeserializationObject != null && this.tempDeserializationObject is DistributionInfoList)
            {
                DistributionInfoList dil = (DistributionInfoList)tempDeserializationObject;
                if (!dil.IsCurrentDistributionTypeEmpty)
                {
                    act = AllowActivity(ActivityCategoryEnum.LongHoleProduction, ActivityTypeEnum.LongHoleDrilling, 0);
                    act.ActivityTimes[0] = dil;
                }
                this.tempDeserializationObject = null;
            }

            if (this.ConversionRequiredFromVersion != 0)
            {
                int index;
                switch (this.ConversionRequiredFromVersion)
                {
                    case 1: // Conversion required from version 1.
                        if (this.allowedActivities == null)
                            this.allowedActivities = new List<ActivityTypeEnum>(this.PossibleProductionActivities);
                        for (index = 0; index < this.allowedActivities.Count; index++)
                            AllowActivity(ActivityCategoryEnum.LongHoleProduction, this.allowedActivities[index], 0);

                        // Clear the allowed activities list
                        this.allowedActivities = null;
                        break;
                    default:
                        break;
                }
            }

            if (this.ActivityTimes != null)
            {
                act = AllowActivity(ActivityCategoryEnum.LongHoleProduction, ActivityTypeEnum.LongHoleDrilling, 0);
                act.ActivityTimes[0] = this.ActivityTimes;
                this.ActivityTimes = null;
            }

            // Call base implementation.
            base.OnDeserialized();
        }

        /// <summary>
        /// Resets all calculation values, mostly used by the simulation engine.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// Calculates a factor to multiply the real activity time with to be shown in reports.
        /// </summary>
        /// <param name="settings">General settings of the simulation.</param>
        /// <param name="actType">Activity being performed.</param>
        /// <param name="typeID">Activity type ID ofthe performed activity.</param>
        /// <returns>The factor by witch the activity time should be divided with.</returns>
        public override double GetFactorForPrintingActivityTimes(GeneralSettings settings, ActivityTypeEnum actType, int typeID)
        {
            switch (actType)
            {
                case ActivityTypeEnum.LongHoleDrilling:
                    return 1;
                default:
                    return base.GetFactorForPrintingActivityTimes(settings, actType, typeID);
            }
        }

        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get => base.ActivityTimeType;
            set => base.ActivityTimeType = value;
        }
        public override SupportedFeaturesEnum SupportedFeatures => (SupportedFeaturesEnum)(int.MaxValue - 1 - 2);
    }
}
