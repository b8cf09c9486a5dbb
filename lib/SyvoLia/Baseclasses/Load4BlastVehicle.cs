using System;
using System.Runtime.Serialization;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Represents a vehicle which charges explosives for blasting
    /// </summary>
    [Serializable]
    public class Load4BlastVehicle : MineVehicle, ISerializable
    {
        private int capacity = -1;                  // Kilos in one bucket
        private int timeToFill = 1800;              // Time to load one bucket (s)
        /// <summary>
        /// Construct a new charger object
        /// </summary>
        /// <param name="name">the name of the rig. Should be unique</param>
        /// <param name="id">the id of the rig. Should be unique</param>
        public Load4BlastVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.Loader4Blast)
        {
            this.PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.LoadingBlast };
            this.PossibleProductionActivities = new ActivityTypeEnum[] { ActivityTypeEnum.LoadingBlast };
        }
        #region Serialisation/Deserialisation
        /// <summary>
        /// Reverse serialisation
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected Load4BlastVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                this.PossibleProductionActivities = new ActivityTypeEnum[] { ActivityTypeEnum.LoadingBlast };
                this.capacity = info.GetInt32("cvCap");
                this.timeToFill = info.GetInt32("cvTime2Fill");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Serialize all variables in the class
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context); //Naming...so the object implements a GetObject type of thing
            info.AddValue("cvVer", 1);
            info.AddValue("cvCap", this.capacity);
            info.AddValue("cvTime2Fill", this.timeToFill);
        }

        protected override void OnDeserialized()
        {
            ActivityInfo actInfo = null;
            if (this.tempDeserializationObject != null && this.tempDeserializationObject is DistributionInfoList)
            {
                DistributionInfoList oldList = (DistributionInfoList)this.tempDeserializationObject;
                if (!oldList.IsCurrentDistributionTypeEmpty)
                {
                    actInfo = AllowActivity(ActivityCategoryEnum.LongHoleProduction, ActivityTypeEnum.LoadingBlast, 0);
                    actInfo.ActivityTimes[0] = oldList;
                }
                this.tempDeserializationObject = null;
            }
            base.OnDeserialized();
        }

        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the value of how many kilos are loaded in one step
        /// </summary>
        public int Capacity
        {
            get
            {
                return capacity;
            }
            set
            {
                if (value == -1 || value > 0)
                    capacity = value;
                else
                    throw new Exception("Capacity for charger must be above 0 or -1!");
            }
        }
        /// <summary>
        /// Gets or sets the time it takes to fill up one bucket
        /// </summary>
        public int TimeToFill
        {
            get { return this.timeToFill; }
            set
            {
                if (value < 0)
                    throw new Exception("Time to fill up for charger must be 0 or above!");
                else
                    this.timeToFill = value;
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
                base.ActivityTimeType = value;

                // Update for other distribution types also!
                if (this.ActivityTimes == null)
                    this.ActivityTimes = CreateActivityTimesType(true, value, ValueBasisEnum.AsSet);
                else
                    this.ActivityTimes.DistributionType = value;
                if (this.ActivityInfoList != null)
                    this.ActivityInfoList.DistributionType = value;
            }
        }
        #endregion
    }
}
