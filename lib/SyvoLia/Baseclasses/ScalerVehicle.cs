/*
 * Models a scaling vehicle with two time lists: the general ActivityTimes, kept per meter and used
 * for scaling, and FaceScalingActivityTimes, kept as a set and used for face scaling. The face
 * scaling list is created on demand by GetActivityTimes or the ActivityTimeType setter. It follows
 * face profile removals and active-state changes and is written to the serialized data behind
 * version marker 1.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
namespace SyvoLia.Baseclasses
{
    // A vehicle designed for Scaling activity
    [Serializable]
    public class ScalerVehicle : MineVehicle, ISerializable
    {
        // statistical distribution information of face scaling periods
        public DistributionInfoList FaceScalingActivityTimes;

        public ScalerVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.Scaler)
        {
            PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Scaling, ActivityTypeEnum.FaceScaling };
        }

        /// <summary>
        /// Must by present because of serialization
        /// </summary>
        protected ScalerVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int vsn = 0;
            try
            {
                // Streams without "scVersion" make GetInt32 throw, and the exception is swallowed,
                // so they are read as version 0.
                vsn = info.GetInt32("scVersion");
            }
            catch
            {
            }

            switch (vsn)
            {
                case 0: // for backward compatibility
                    // Version 0 has no face scaling list, so the field stays null until it is
                    // created on demand. In both versions the general list is forced per meter.
                    if (ActivityTimes != null)
                    {
                        ActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;
                    }
                    break;
                case 1:
                    FaceScalingActivityTimes = (DistributionInfoList)info.GetValue("FaceScalingActivityTimes", typeof(DistributionInfoList));

                    if (ActivityTimes != null)
                    {
                        ActivityTimes.ValueBasis = ValueBasisEnum.PerMeter;
                    }
                    break;
                default:
                    // Any other version number stops deserialization with an exception.
                    throw new Exception("Not supported version for scaler vehicle class!");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("scVersion", 1);
            // The list is written even when null, and a null value comes back as null on load.
            info.AddValue("FaceScalingActivityTimes", FaceScalingActivityTimes);
        }

        public override void RemoveFaceProfile(Guid faceID)
        {
            base.RemoveFaceProfile(faceID);
            if (FaceScalingActivityTimes != null)
            {
                FaceScalingActivityTimes.Remove4Face(faceID);
            }
        }

        public override void ChangeActiveFaceProfiles(FaceProfileList list)
        {
            base.ChangeActiveFaceProfiles(list);
            if (FaceScalingActivityTimes != null)
            {
                SetActivityActiveState(FaceScalingActivityTimes, list);
            }
        }

        #region properties

        /// <summary>
        /// Implementation of activity time type for this vehicle 
        /// </summary>
        /// <returns>a system work phase time represented with an object for editing</returns>
        public override ActivityTypeInfoForPresentation GetActivityTimes(ActivityCategoryEnum actCategory,ActivityTypeEnum actType, int typeID)
        {
            // The choice depends only on the activity type, and the category is just passed
            // through. Any other type returns null.
            switch (actType)
            {
                case ActivityTypeEnum.Scaling:
                    return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, ActivityTimes);
            
                case ActivityTypeEnum.FaceScaling:
                    if (FaceScalingActivityTimes == null)
                    {
                        FaceScalingActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                    }
                    return new ActivityTypeInfoForPresentation(actCategory, actType, typeID, FaceScalingActivityTimes);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Implementation of work phase time for this vehicle
        /// </summary>
        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                return base.ActivityTimeType;
            }

            set
            {
                // Applies the distribution type to both lists, creating the general list per meter
                // and the face scaling list as a set when they are missing.
                base.ActivityTimeType = value;
                if (ActivityTimes == null)
                {
                    ActivityTimes = CreateActivityTimesType(true, value, ValueBasisEnum.PerMeter);
                }
                else
                {
                    ActivityTimes.DistributionType = value;
                }

                if (FaceScalingActivityTimes == null)
                {
                    FaceScalingActivityTimes = new DistributionInfoList(ValueBasisEnum.AsSet, true);
                }

                if (FaceScalingActivityTimes != null)
                {
                    FaceScalingActivityTimes.DistributionType = value;
                }
            }
        }
        #endregion
    }

}
