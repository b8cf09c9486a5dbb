using System;
using System.Runtime.Serialization;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Represent a shotcrete machine 
    /// </summary>
    [Serializable]
    public class ShotcreteVehicle : MineVehicle, ISerializable
    {
        /// <summary>
        /// Constructor to build this object
        /// </summary>
        /// <param name="name">the name of the vehicle</param>
        /// <param name="id">the id of the vehicle</param>
        public ShotcreteVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.ShotCrete)
        {
            this.PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Shotcreting };
            this.PossibleProductionActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Shotcreting };
        }

        #region Serialisation/Deserialisation
        /// <summary>
        /// Constructor - Used for deserialisation
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ShotcreteVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Shotcreting };
            this.PossibleProductionActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Shotcreting };

            if (this.ActivityTimes != null)
                this.ActivityTimes.ValueBasis = ValueBasisEnum.PerCubicMeter;
        }
        /// <summary>
        /// Serialize all variables in the class
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context); //Naming...so the object implements a GetObject type of thing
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
                if (this.ActivityTimes == null)
                    this.ActivityTimes = CreateActivityTimesType(true, value, ValueBasisEnum.PerCubicMeter);
                else
                    this.ActivityTimes.DistributionType = value;
            }
        }
        /// <summary>
        /// Get max features supported by shotcrete vehicles
        /// </summary>
        public override SupportedFeaturesEnum SupportedFeatures
        {
            get
            {
                return SupportedFeaturesEnum.All;
            }
        }
        #endregion
    }
}
