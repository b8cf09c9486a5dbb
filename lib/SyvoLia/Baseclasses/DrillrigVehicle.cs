/*
 * Models a drill rig as a mine vehicle that keeps its own timing lists for bolting, grouting and
 * the two parts of face bolting, plus a boom length. The deserialisation constructor reads a
 * version number and fills only the fields that each stored layout contains, while GetObjectData
 * always writes version 3. For development work, CanVehiclePerformActivity does its own
 * step-by-step eligibility check and reports in maxAllowedStep how far the check got.
 * GetActivityTimes and the ActivityTimeType setter create any timing list that is still null, so
 * the lists may stay null until one of them is called.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Represent an drill rig that can perform different drill and blast activities
    /// </summary>
    [Serializable]
    public class DrillrigVehicle : MineVehicle, ISerializable
    {
        /// <summary>
        /// Bolt times are kept per meter, both when created here and after deserialisation.
        /// Grouting times are created as a set.
        /// </summary>
        public DistributionInfoList BoltActivityTimes;
        public DistributionInfoList GroutingActivityTimes;

        /// <summary>
        /// GetActivityTimes presents these two lists in the order anchoring first, then drilling.
        /// </summary>
        public DistributionInfoList FaceBoltingActivityTimesDrilling;       // Times for drilling
        public DistributionInfoList FaceBoltingActivityTimesBolting;        // Times for the anchoring


        /// <summary>
        /// Defaults to 5 m. The BoomLength setter rejects values of zero or below, but the
        /// deserialisation constructor assigns the stored value directly.
        /// </summary>
        private double m_BoomLength = 5;            // length of boom on boltrig in metre


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">the name of the vehicle</param>
        /// <param name="id">the id of the vehicle</param>
        public DrillrigVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.Drillrig)
        {
            // CanVehiclePerformActivity searches this array in a straight line, so the order of
            // entries does not change its result.
            this.PossibleActivities = new ActivityTypeEnum[4] { ActivityTypeEnum.Drilling, ActivityTypeEnum.Bolting, ActivityTypeEnum.Grouting, ActivityTypeEnum.FaceBolting };
        }

        #region Serialisation/Deserialisation
        /// <summary>
        /// Constructor - Used for deserialisation
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DrillrigVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Set again after the base constructor, because the deserialisation path does not run
            // the public constructor.
            this.PossibleActivities = new ActivityTypeEnum[4] { ActivityTypeEnum.Drilling, ActivityTypeEnum.Bolting, ActivityTypeEnum.Grouting, ActivityTypeEnum.FaceBolting };

            int version = 0;
            try
            {
                // A missing "drV" entry throws, and the empty catch leaves version 0, so an
                // unversioned stream is read with the oldest layout.
                version = info.GetInt32("drV");
            }
            catch { }

            switch (version)
            {
                // Version 0 stores a single allowed activity. Any clears the restriction (null),
                // and any other value becomes a one-element list; for example, a stored Bolting
                // gives [Bolting].
                case 0:
                    m_BoomLength = info.GetDouble("BoomLength");
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    // Only one activity type is allowed for a drillrig bolter

                    ActivityTypeEnum allowedAct = (ActivityTypeEnum)info.GetValue("AllowedActivity", typeof(ActivityTypeEnum));
                    if (allowedAct == ActivityTypeEnum.Any)
                        this.allowedActivities = null;
                    else
                    {
                        this.allowedActivities = new List<ActivityTypeEnum>();
                        this.allowedActivities.Add(allowedAct);
                    }

                    break;
                // Version 1 no longer reads an allowed activity, so that field keeps whatever the
                // base constructor set.
                case 1:
                    m_BoomLength = info.GetDouble("BoomLength");
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    break;
                // Version 2 adds grouting times under the key "drGAT".
                case 2:
                    m_BoomLength = info.GetDouble("BoomLength");
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    this.GroutingActivityTimes = (DistributionInfoList)info.GetValue("drGAT", typeof(DistributionInfoList));
                    break;
                // Version 3 adds the face bolting drilling and anchoring lists under "FBDT" and
                // "FBT".
                case 3:
                    m_BoomLength = info.GetDouble("BoomLength");
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    this.GroutingActivityTimes = (DistributionInfoList)info.GetValue("drGAT", typeof(DistributionInfoList));
                    this.FaceBoltingActivityTimesDrilling = (DistributionInfoList)info.GetValue("FBDT", typeof(DistributionInfoList));
                    this.FaceBoltingActivityTimesBolting = (DistributionInfoList)info.GetValue("FBT", typeof(DistributionInfoList));
                    break;
                // Any other version number throws, so this class cannot read a newer layout.
                default:
                    throw new Exception("Not supported version for drill rig vehicle class!");
            }

            // Bolt times are forced to a per-meter basis after loading, whatever was stored.
            if (this.BoltActivityTimes != null)
                this.BoltActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;
        }
        /// <summary>
        /// Serialize all variables in the class
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context); //Naming...so the object implements a GetObject type of thing
            // This must match the highest case in the deserialisation constructor.
            info.AddValue("drV", 3);
            info.AddValue("BoomLength", this.m_BoomLength);
            info.AddValue("BoltActivityTimes", this.BoltActivityTimes);
            info.AddValue("drGAT", this.GroutingActivityTimes);
            info.AddValue("FBDT", this.FaceBoltingActivityTimesDrilling);
            info.AddValue("FBT", this.FaceBoltingActivityTimesBolting);
        }
        #endregion

        #region Overriden methods
        /// <summary>
        /// Reset the instance of this class
        /// </summary>
        public override void Reset()
        {
            // Clears the developed-meters statistic in addition to the base reset.
            base.Reset();
            this.StatisticsMetersDeveloped = 0;
        }
        /// <summary>
        /// Remove the profile with the specified id from this vehicle object
        /// </summary>
        /// <param name="faceID">the id of the profile to remove</param>
        public override void RemoveFaceProfile(Guid faceID)
        {
            // Removes the profile from all four timing lists that exist.
            base.RemoveFaceProfile(faceID);
            if (this.BoltActivityTimes != null)
                this.BoltActivityTimes.Remove4Face(faceID);
            if (this.GroutingActivityTimes != null)
                this.GroutingActivityTimes.Remove4Face(faceID);
            if (this.FaceBoltingActivityTimesDrilling != null)
                this.FaceBoltingActivityTimesDrilling.Remove4Face(faceID);
            if (this.FaceBoltingActivityTimesBolting != null)
                this.FaceBoltingActivityTimesBolting.Remove4Face(faceID);
        }
        /// <summary>
        /// Change the active profiles for this object
        /// </summary>
        /// <param name="list">new profiles that are going to be used in simulation</param>
        public override void ChangeActiveFaceProfiles(FaceProfileList list)
        {
            // Only lists that already exist receive the active state. Lists created later are not
            // covered by this call.
            base.ChangeActiveFaceProfiles(list);
            if (this.BoltActivityTimes != null)
                SetActivityActiveState(this.BoltActivityTimes, list);
            if (this.GroutingActivityTimes != null)
                SetActivityActiveState(this.GroutingActivityTimes, list);
            if (this.FaceBoltingActivityTimesDrilling != null)
                SetActivityActiveState(this.FaceBoltingActivityTimesDrilling, list);
            if (this.FaceBoltingActivityTimesBolting != null)
                SetActivityActiveState(this.FaceBoltingActivityTimesBolting, list);
        }
        /// <summary>
        /// Check if vehicle can perform the activity
        /// </summary>
        /// <param name="area">the current activity area</param>
        /// <param name="actCategory">the activity category</param>
        /// <param name="act">the activity</param>
        /// <param name="master">the master status</param>
        /// <param name="ActivityPhase">The phase of the activity</param>
        /// <param name="rockType">the type of rock</param>
        /// <param name="maxAllowedStep">the step when restrictions occured. Must be set by this method</param>
        /// <returns>true if the vehicle can perform the activity</returns>
        public override bool CanVehiclePerformActivity(int area, ActivityCategoryEnum actCategory, Activity act, ObjectTypeEnum master, int ActivityPhase, RockTypeEnum rockType, out int maxAllowedStep)
        {
            // The out parameter must be set before any return. Long-hole production uses the base
            // result, and any category other than long-hole or development returns false with 0.
            maxAllowedStep = 0;
            switch (actCategory)
            {
                case ActivityCategoryEnum.LongHoleProduction:
                    return base.CanVehiclePerformActivity(area, actCategory, act, master, ActivityPhase, rockType, out maxAllowedStep);
                case ActivityCategoryEnum.Development:
                    // maxAllowedStep records how many checks have passed: 0 means the master
                    // status differs, 1 means the area is not allowed, 2 means the allowed list
                    // excludes the activity, and 3 means the activity is not a possible one. For
                    // example, if the master matches, the area is allowed and AllowedActivities is
                    // [Drilling], then Bolting returns false with 2.
                    maxAllowedStep = 0;
                    if (this.MasterVehicle != master)
                        return false;
                    maxAllowedStep++;
                    if (!this.CanWorkInArea(area))
                        return false;
                    maxAllowedStep++;

                    // A null AllowedActivities list means there is no restriction.
                    if (this.AllowedActivities != null && !this.AllowedActivities.Contains(act.Type))
                        return false;
                    maxAllowedStep++;

                    int i = 0;
                    // Linear search. If i reaches the array length, the type was not found, the
                    // switch breaks and the method returns false with 3.
                    while (i < this.PossibleActivities.Length && this.PossibleActivities[i] != act.Type)
                        i++;
                    if (i < this.PossibleActivities.Length)
                    {
                        // Bolting passes only at phase 0. Any other phase returns false with the
                        // -1 marker rather than a step count.
                        if (act.Type == ActivityTypeEnum.Bolting && ActivityPhase != 0)
                        {
                            maxAllowedStep = -1;
                            return false; // special case. This can only do TopBolting, nothing else!
                        }
                        return true;        // This is an activity that this vehicle can undertake
                    }
                    break;
            }
            return false;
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

            // Long-hole production is left to the base. Development types create their missing
            // lists before wrapping them: bolting per meter, and grouting and face bolting as a
            // set. Unknown types and categories return null.
            switch (actCategory)
            {
                case ActivityCategoryEnum.LongHoleProduction:
                    return base.GetActivityTimes(actCategory, actType, typeID);
                case ActivityCategoryEnum.Development:
                    switch (actType)
                    {
                        case ActivityTypeEnum.Drilling:
                            // Drilling uses the inherited ActivityTimes as it is, and it is not
                            // created here if it is null.
                            return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, this.ActivityTimes);

                        case ActivityTypeEnum.Bolting:
                            if (this.BoltActivityTimes == null)
                                this.BoltActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
                            return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, this.BoltActivityTimes);
                        case ActivityTypeEnum.Grouting:
                            if (this.GroutingActivityTimes == null)
                                this.GroutingActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                            return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, this.GroutingActivityTimes);
                        case ActivityTypeEnum.FaceBolting:
                            if (this.FaceBoltingActivityTimesDrilling == null)
                                this.FaceBoltingActivityTimesDrilling = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                            if (this.FaceBoltingActivityTimesBolting == null)
                                this.FaceBoltingActivityTimesBolting = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                            // The anchoring list comes before the drilling list, the reverse of
                            // the face bolting order in the bolting rig.
                            return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, new List<DistributionInfoList>(2) { FaceBoltingActivityTimesBolting, FaceBoltingActivityTimesDrilling });
                        default:
                            return null;
                    }
                default:
                    return null;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get or set the length of the boom on drill rig
        /// </summary>
        public double BoomLength
        {
            get
            {
                return m_BoomLength;
            }
            set
            {
                // Zero or negative lengths throw and leave the previous length unchanged.
                if (value <= 0)
                    throw new Exception("Boom length for drill rig must be above 0!");
                else
                    m_BoomLength = value;
            }
        }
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
                // The inherited times are created as a set here, whereas the bolting rig creates
                // them per meter.
                base.ActivityTimeType = value; // Need this so that other activities are updated as well. Top bolting, meshing times, shotcreting etc
                if (this.ActivityTimes == null)
                    this.ActivityTimes = CreateActivityTimesType(true, value, ValueBasisEnum.AsSet);
                else
                    this.ActivityTimes.DistributionType = value;

                // After this setter has run, all four lists exist and carry the new distribution
                // type. Bolt times are created per meter and the others as a set.
                if (this.BoltActivityTimes == null)
                    this.BoltActivityTimes = new DistributionInfoList(ValueBasisEnum.PerMeter, true);
                if (this.BoltActivityTimes != null)
                    this.BoltActivityTimes.DistributionType = value;

                if (this.GroutingActivityTimes == null)
                    this.GroutingActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                if (this.GroutingActivityTimes != null)
                    this.GroutingActivityTimes.DistributionType = value;
                if (this.FaceBoltingActivityTimesDrilling == null)
                    this.FaceBoltingActivityTimesDrilling = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                if (this.FaceBoltingActivityTimesDrilling != null)
                    this.FaceBoltingActivityTimesDrilling.DistributionType = value;
                if (this.FaceBoltingActivityTimesBolting == null)
                    this.FaceBoltingActivityTimesBolting = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                if (this.FaceBoltingActivityTimesBolting != null)
                    this.FaceBoltingActivityTimesBolting.DistributionType = value;
            }
        }
        #endregion
    }
}
