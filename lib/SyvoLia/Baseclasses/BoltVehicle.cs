/*
 * Models a bolting rig as a mine vehicle that keeps five timing lists of its own (bolting,
 * meshing, face bolt drilling, face bolt installation and face meshing) alongside the inherited
 * ActivityTimes. The deserialisation constructor reads a version number and maps each older stored
 * layout onto these fields, while GetObjectData always writes the version 4 layout. Face profile
 * changes, removals and activation are passed to the base class first and then applied to the
 * timing lists that exist. The lists may be null until GetActivityTimes or the ActivityTimeType
 * setter creates them, and each of these paths assigns a value basis: per meter for bolting and
 * meshing, as a set for the face lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Represents a vehicle which is a bolt drill rig
    /// </summary>
    [Serializable]
    public class BoltVehicle : MineVehicle, ISerializable
    {
        /// <summary>
        /// Time used for bolting/drilling
        /// </summary>
        public DistributionInfoList BoltActivityTimes;
        /// <summary>
        /// Time used for meshing
        /// </summary>
        public DistributionInfoList MeshActivityTimes; // Meshing activity
        /// <summary>
        /// Time used for drilling holes for roof and face bolting
        /// </summary>
        public DistributionInfoList FaceBoltDrillActivityTimes;        // Time used for drilling holes for roof and face bolting
        /// <summary>
        /// Time used for installation of roof and face bolts
        /// </summary>
        public DistributionInfoList FaceBoltActivityTimes;      // Time used for installation of roof and face bolts
        /// <summary>
        /// Time used for meshing in the face
        /// </summary>
        public DistributionInfoList FaceMeshActivityTimes;           // Time used for meshing in the face
        /// <summary>
        /// the features of this bolter (Meshing,Bolting and/or Drilling)
        /// </summary>
        public ActivityFeaturesEnum BoltFeatures = ActivityFeaturesEnum.DrillingAndBolting;


        /// <summary>
        /// Creates a rig that can take the four bolting-related activity types. The deserialisation
        /// constructor does not run this constructor, so it assigns the same array itself.
        /// </summary>
        public BoltVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.BoltDriller)
        {
            this.PossibleActivities = new ActivityTypeEnum[4] { ActivityTypeEnum.Bolting, ActivityTypeEnum.Meshing, ActivityTypeEnum.FaceBolting, ActivityTypeEnum.FaceMeshing };
        }
        #region Serialisation/Deserialisation
        /// <summary>
        /// Reverse serialisation
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected BoltVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Checking version....
            int version = 0;
            // If the stream has no "bvVersion" entry, GetInt32 throws and the catch leaves version
            // at 0, so an unversioned stream is read with the oldest layout.
            try
            {
                version = info.GetInt32("bvVersion");
            }
            catch
            {
            }

            // Assigned after the base constructor has run, so the rig ends up with these four
            // possible activities whatever the base class did with that field.
            this.PossibleActivities = new ActivityTypeEnum[4] { ActivityTypeEnum.Bolting, ActivityTypeEnum.Meshing, ActivityTypeEnum.FaceBolting, ActivityTypeEnum.FaceMeshing };

            // Versions 0 to 3 store a single feature flag instead of an allowed-activity list; the
            // flag is converted into AllowedActivities by ConvertActivityFeatures.
            ActivityFeaturesEnum tempFeature;
            switch (version)
            {
                case 0: //from SyvoLia v 1.7
                    tempFeature = (ActivityFeaturesEnum)info.GetValue("ActivityFeatures", typeof(ActivityFeaturesEnum));
                    // A stored number that is not a defined member of the enum is replaced with
                    // All, which ConvertActivityFeatures ignores, so the allowed activities loaded
                    // by the base stay unchanged.
                    if (!Enum.IsDefined(typeof(ActivityFeaturesEnum), tempFeature))
                        tempFeature = ActivityFeaturesEnum.All;
                    ConvertActivityFeatures(tempFeature);
                    // Version 0 only reads the bolt times. After that it discards an
                    // allowed-activity list whose first entry is Cablebolting, leaving the rig
                    // with no restriction on its activities.
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    // Only one activity type is allowed for a bolt vehicle
                    if (this.allowedActivities != null && this.allowedActivities[0] == ActivityTypeEnum.Cablebolting)
                        this.allowedActivities = null;
                    break;
                // Versions 1 and 2 read the same keys as version 0 but skip the Cablebolting
                // check. Meshing and face lists stay null.
                case 1:
                    tempFeature = (ActivityFeaturesEnum)info.GetValue("ActivityFeatures", typeof(ActivityFeaturesEnum));
                    if (!Enum.IsDefined(typeof(ActivityFeaturesEnum), tempFeature))
                        tempFeature = ActivityFeaturesEnum.All;
                    ConvertActivityFeatures(tempFeature);
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    break;
                case 2:
                    tempFeature = (ActivityFeaturesEnum)info.GetValue("ActivityFeatures", typeof(ActivityFeaturesEnum));
                    if (!Enum.IsDefined(typeof(ActivityFeaturesEnum), tempFeature))
                        tempFeature = ActivityFeaturesEnum.All;
                    ConvertActivityFeatures(tempFeature);
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    break;
                // Version 3 adds the meshing times, stored under the key "bvWIR".
                case 3:
                    tempFeature = (ActivityFeaturesEnum)info.GetValue("ActivityFeatures", typeof(ActivityFeaturesEnum));
                    if (!Enum.IsDefined(typeof(ActivityFeaturesEnum), tempFeature))
                        tempFeature = ActivityFeaturesEnum.All;
                    ConvertActivityFeatures(tempFeature);
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    this.MeshActivityTimes = (DistributionInfoList)info.GetValue("bvWIR", typeof(DistributionInfoList));
                    break;
                // Version 4 no longer reads a feature flag, so BoltFeatures keeps its field
                // initializer value and the allowed activities come only from the base class. All
                // five lists are read here.
                case 4:
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    MeshActivityTimes = (DistributionInfoList)info.GetValue("bvWIR", typeof(DistributionInfoList));
                    FaceBoltDrillActivityTimes = (DistributionInfoList)info.GetValue("FBDA", typeof(DistributionInfoList));
                    FaceBoltActivityTimes = (DistributionInfoList)info.GetValue("FBA", typeof(DistributionInfoList));
                    FaceMeshActivityTimes = (DistributionInfoList)info.GetValue("FMA", typeof(DistributionInfoList));
                    break;
                // Any version other than 0 to 4 throws, so a stream written with a newer layout
                // cannot be loaded by this class.
                default:
                    throw new Exception("Not supported version for bolt vehicle class!");
            }

            // Whatever the version, the inherited times and the meshing times are forced to a
            // per-meter basis after loading. The face lists keep the basis stored with them.
            if (ActivityTimes != null)
                ActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;
            if (MeshActivityTimes != null)
                MeshActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;

        }


        /// <summary>
        /// Serialize all variables in the class
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data is written first, matching the deserialisation constructor, which
            // chains to the base before reading the keys below.
            base.GetObjectData(info, context); //Naming...so the object implements a GetObject type of thing

            // This number must match the last case in the deserialisation constructor. Adding a
            // stored field means raising it and adding a case there.
            info.AddValue("bvVersion", 4);
            info.AddValue("BoltActivityTimes", BoltActivityTimes);
            // Meshing times use the key "bvWIR", the same key that cases 3 and 4 read back. Lists
            // that are still null are written as null values.
            info.AddValue("bvWIR", this.MeshActivityTimes);
            info.AddValue("FBDA", FaceBoltDrillActivityTimes);
            info.AddValue("FBA", FaceBoltActivityTimes);
            info.AddValue("FMA", FaceMeshActivityTimes);
        }

        /// <summary>
        /// Turns a stored feature flag into an allowed-activity list. Bolting and
        /// DrillingAndBolting each give [Bolting] and set BoltFeatures to match. Wiring gives
        /// [Meshing] and leaves BoltFeatures unchanged. All, and any other value such as None,
        /// change nothing.
        /// </summary>
        private void ConvertActivityFeatures(ActivityFeaturesEnum activityFeature)
        {
            List<ActivityTypeEnum> ListType = new List<ActivityTypeEnum>();
            switch (activityFeature)
            {
                case ActivityFeaturesEnum.Bolting:
                    ListType.Add(ActivityTypeEnum.Bolting);
                    this.BoltFeatures = ActivityFeaturesEnum.Bolting;
                    this.AllowedActivities = ListType;
                    break;
                case ActivityFeaturesEnum.DrillingAndBolting:
                    ListType.Add(ActivityTypeEnum.Bolting);
                    this.BoltFeatures = ActivityFeaturesEnum.DrillingAndBolting;
                    this.AllowedActivities = ListType;
                    break;
                case ActivityFeaturesEnum.Wiring:
                    ListType.Add(ActivityTypeEnum.Meshing);
                    this.AllowedActivities = ListType;
                    break;
                case ActivityFeaturesEnum.All:
                    break;
            }
        }
        /// <summary>
        /// Change the faceprofiles of this object to the new supplied list.
        /// Usually triggered by a change in the active profile list or by a batch import of xml file
        /// </summary>
        /// <param name="list">the profilelist that will replace the old one</param>
        public override void FaceProfileListChange(FaceProfileList list)
        {
            // After the base update, drops every meshing and bolting timing entry whose profile ID
            // is no longer in the new list. For example, stored IDs A, B and C against a new list
            // holding A and C remove only B. Only these two lists are pruned here.
            base.FaceProfileListChange(list);
            if (this.MeshActivityTimes != null)
            {
                // GetFaceProfileIDs can give null, which is checked before the loop.
                List<Guid> profileList = MeshActivityTimes.GetFaceProfileIDs();
                FaceProfile face = null;
                bool changed = false;
                if (profileList != null)
                {
                    for (int i = 0; i < profileList.Count; i++)
                    {
                        face = list.FindProfile(profileList[i]);
                        if (face == null)
                        {
                            MeshActivityTimes.Remove4Face(profileList[i]);
                            changed = true;
                        }
                    }
                    if (changed)
                        profileList = MeshActivityTimes.GetFaceProfileIDs();
                }
            }
            if (this.BoltActivityTimes != null)
            {
                List<Guid> profileList = BoltActivityTimes.GetFaceProfileIDs();
                FaceProfile face = null;
                bool changed = false;
                if (profileList != null)
                {
                    for (int i = 0; i < profileList.Count; i++)
                    {
                        face = list.FindProfile(profileList[i]);
                        if (face == null)
                        {
                            BoltActivityTimes.Remove4Face(profileList[i]);
                            changed = true;
                        }
                    }
                    if (changed)
                        profileList = BoltActivityTimes.GetFaceProfileIDs();
                }
            }
        }


        #endregion
        #region Overriden methods
        /// <summary>
        /// Remove the profile with the specified id from this vehicle object
        /// </summary>
        /// <param name="faceID">the id of the profile to remove</param>
        public override void RemoveFaceProfile(Guid faceID)
        {
            // Unlike FaceProfileListChange, this removes the profile from all five timing lists.
            // Any list that is still null is skipped.
            base.RemoveFaceProfile(faceID);
            if (this.BoltActivityTimes != null)
                this.BoltActivityTimes.Remove4Face(faceID);
            if (this.MeshActivityTimes != null)
                this.MeshActivityTimes.Remove4Face(faceID);
            if (this.FaceBoltDrillActivityTimes != null)
                this.FaceBoltDrillActivityTimes.Remove4Face(faceID);
            if (this.FaceBoltActivityTimes != null)
                this.FaceBoltActivityTimes.Remove4Face(faceID);
            if (this.FaceMeshActivityTimes != null)
                this.FaceMeshActivityTimes.Remove4Face(faceID);
        }
        /// <summary>
        /// Change the active profiles for this object
        /// </summary>
        /// <param name="list">new profiles that are going to be used in simulation</param>
        public override void ChangeActiveFaceProfiles(FaceProfileList list)
        {
            // Only lists that already exist get the new active state. A list that GetActivityTimes
            // or the ActivityTimeType setter creates later is not updated until this method is
            // called again.
            base.ChangeActiveFaceProfiles(list);
            if (this.BoltActivityTimes != null)
                SetActivityActiveState(this.BoltActivityTimes, list);
            if (this.MeshActivityTimes != null)
                SetActivityActiveState(this.MeshActivityTimes, list);
            if (this.FaceBoltDrillActivityTimes != null)
                SetActivityActiveState(this.FaceBoltDrillActivityTimes, list);
            if (this.FaceBoltActivityTimes != null)
                SetActivityActiveState(this.FaceBoltActivityTimes, list);
            if (this.FaceMeshActivityTimes != null)
                SetActivityActiveState(this.FaceMeshActivityTimes, list);
        }

        /// <summary>
        /// Uses the base verdict and adds one veto: phase 0 Bolting is refused when BoltFeatures is
        /// None. For example, if the base returns true for Bolting at phase 0 with BoltFeatures
        /// None, the result is false with maxAllowedStep -1. In every other case the base's result
        /// and step are returned unchanged.
        /// </summary>
        public override bool CanVehiclePerformActivity(int area, ActivityCategoryEnum actCategory, Activity act, ObjectTypeEnum master, int ActivityPhase, RockTypeEnum rockType, out int maxAllowedStep)
        {
            bool retValue = base.CanVehiclePerformActivity(area, actCategory, act, master, ActivityPhase, rockType, out maxAllowedStep);
            if (retValue && act.Type == ActivityTypeEnum.Bolting && ActivityPhase == 0 && this.BoltFeatures == ActivityFeaturesEnum.None)
            {
                maxAllowedStep = -1;
                return false;
            }
            return retValue;
        }
        /// <summary>
        /// Get ActivityTimes
        /// </summary>
        /// <param name="actCategory"></param>
        /// <param name="actType"></param>
        /// <param name="typeID"></param>
        /// <returns></returns>
        public override ActivityTypeInfoForPresentation GetActivityTimes(ActivityCategoryEnum actCategory, ActivityTypeEnum actType, int typeID)
        {

            // Long-hole production is handled entirely by the base. For development, each activity
            // type creates its missing lists, using a per-meter basis for bolting and meshing and
            // an as-a-set basis for the face lists, and then wraps them for display.
            switch (actCategory)
            {
                case ActivityCategoryEnum.LongHoleProduction:
                    return base.GetActivityTimes(actCategory, actType, typeID);

                case ActivityCategoryEnum.Development:
                    switch (actType)
                    {
                        case ActivityTypeEnum.Bolting:
                            if (this.BoltActivityTimes == null)
                                this.BoltActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
                            // Bolting is shown as two lists, in this order: the inherited
                            // ActivityTimes, which is passed as it is and not created here, then
                            // BoltActivityTimes.
                            return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, new List<DistributionInfoList>() { this.ActivityTimes, this.BoltActivityTimes });

                        case ActivityTypeEnum.Meshing:
                            if (this.MeshActivityTimes == null)
                                this.MeshActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
                            return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, this.MeshActivityTimes);
                        case ActivityTypeEnum.FaceBolting:
                            if (this.FaceBoltDrillActivityTimes == null)
                                this.FaceBoltDrillActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                            if (this.FaceBoltActivityTimes == null)
                                this.FaceBoltActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                            // Face bolting is shown as the drilling list followed by the
                            // installation list.
                            return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, new List<DistributionInfoList>() { this.FaceBoltDrillActivityTimes, this.FaceBoltActivityTimes });
                        case ActivityTypeEnum.FaceMeshing:
                            if (this.FaceMeshActivityTimes == null)
                                this.FaceMeshActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                            return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, this.FaceMeshActivityTimes);
                    }
                    // Any other development activity, and any other category, returns null.
                    break;
            }
            return null;
        }

        /// <summary>
        /// Grid row captions always come from the base. Activity captions are set here only for
        /// Bolting, where phase 1 gives "Bolt drill times" and any other phase gives "Bolting
        /// times". Other caption types return null.
        /// </summary>
        public override List<string> GetGuiCaptions(GuiStringTypeEnum captionType, ActivityTypeInfoForPresentation actInfo, int activityPhase)
        {

            switch (captionType)
            {
                case GuiStringTypeEnum.GridRowCaptions:
                    return base.GetGuiCaptions(captionType, actInfo, activityPhase);
                case GuiStringTypeEnum.ActivityCaption:
                    switch (actInfo.ActivityType)
                    {
                        case ActivityTypeEnum.Bolting:
                            if (activityPhase == 1)
                                return new List<string>() { "Bolt drill times" };
                            else
                                return new List<string>() { "Bolting times" };
                        default:
                            return base.GetGuiCaptions(captionType, actInfo, activityPhase);
                    }
            }
            return null;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Get or set the DistributionType for activity times
        /// </summary>
        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                return base.ActivityTimeType;
            }
            set
            {
                base.ActivityTimeType = value; // Need this so that other activities are updated as well. Top bolting, meshing times, shotcreting etc
                // The inherited times are created with a per-meter basis if they are missing, the
                // same basis the deserialisation constructor imposes on them.
                if (this.ActivityTimes == null)
                    this.ActivityTimes = CreateActivityTimesType(true, value, ValueBasisEnum.PerMeter);
                else
                    this.ActivityTimes.DistributionType = value;

                // Update for other distribution types also!
                if (this.BoltActivityTimes == null)
                    this.BoltActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
                // Once this setter has run, none of the five lists is null and all of them carry
                // the new distribution type. Bolting and meshing lists start per meter; the face
                // lists start as a set.
                if (this.MeshActivityTimes == null)
                    this.MeshActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
                if (this.BoltActivityTimes != null)
                    this.BoltActivityTimes.DistributionType = value;
                if (this.MeshActivityTimes != null)
                    this.MeshActivityTimes.DistributionType = value;
                if (this.FaceBoltDrillActivityTimes == null)
                    this.FaceBoltDrillActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                if (this.FaceBoltDrillActivityTimes != null)
                    this.FaceBoltDrillActivityTimes.DistributionType = value;
                if (this.FaceBoltActivityTimes == null)
                    this.FaceBoltActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                if (this.FaceBoltActivityTimes != null)
                    this.FaceBoltActivityTimes.DistributionType = value;
                if (this.FaceMeshActivityTimes == null)
                    this.FaceMeshActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                if (this.FaceMeshActivityTimes != null)
                    this.FaceMeshActivityTimes.DistributionType = value;
            }
        }
        #endregion
    }
}
