using System;
using System.Runtime.Serialization;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Object responsible for filling up shotcrete machines with concrete
    /// </summary>
    [Serializable]
    public class ConcreteVehicle : MineVehicle, ISerializable
    {
        /// <summary>
        /// Construct a new concrete object
        /// </summary>
        /// <param name="name">the name of the rig. Should be unique</param>
        /// <param name="id">the id of the rig. Should be unique</param>
        public ConcreteVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.Concrete)
        {
            this.PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Shotcreting };
            this.MustHaveActivityTimes = false;
        }

        #region Serialisation/Deserialisation
        /// <summary>
        /// Reverse serialisation
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ConcreteVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.MasterVehicle = ObjectTypeEnum.Slave;
            this.MustHaveActivityTimes = false;

            // Checking version....
            int version = 0;
            try
            {
                version = info.GetInt32("ctVersion");
            }
            catch
            {
            }
            switch (version)
            {
                case 1:
                    this.tankVolumeInLitres = info.GetInt32("ctTankVolume");
                    this.maxTime4Cement = info.GetInt32("ctMaxTime4Cement");
                    this.UnlimitedCapacity = info.GetBoolean("ctUnlimited");
                    if (SaveOutputData)
                    {
                        try
                        {
                            this.TimesFilled = (int[])info.GetValue("ctTimesFilled", typeof(int[]));
                            this.TotalTimes4Fill = (double[])info.GetValue("ctTime2Fill", typeof(double[]));
                            this.TotalFaces = info.GetInt32("ctTotalFaces");
                        }
                        catch (Exception)
                        {
                        }
                    }
                    break;
                default:
                    break;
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

            info.AddValue("ctVersion", 1);
            info.AddValue("ctTankVolume", this.tankVolumeInLitres);
            info.AddValue("ctMaxTime4Cement", this.maxTime4Cement);
            info.AddValue("ctUnlimited", this.UnlimitedCapacity);
            if (SaveOutputData)
            {
                info.AddValue("ctTimesFilled", this.TimesFilled);
                info.AddValue("ctTime2Fill", this.TotalTimes4Fill);
                info.AddValue("ctTotalFaces", this.TotalFaces);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Resest this object
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this.TotalTimes4Fill = null;
            this.TimesFilled = null;
            this.TotalFaces = 0;
        }
        #endregion
        #region Variables and properties
        /// <summary>
        /// the size of the concrete truck tank (litre)
        /// </summary>
        private int tankVolumeInLitres = 5000;
        /// <summary>
        /// if the truck has unlimited capacity
        /// </summary>
        private bool unlimitedCapacity = true;
        /// <summary>
        /// the max time the cement may be in the tank
        /// </summary>
        private int maxTime4Cement = 21600;
        /// <summary>
        /// Gets or sets the tank volume
        /// </summary>
        public int TankVolumeInLitres
        {
            get
            {
                return this.tankVolumeInLitres;
            }
            set
            {
                if (value <= 0)
                    throw new Exception("The tank volume must be above 0 for concrete truck!");
                else
                    this.tankVolumeInLitres = value;
            }
        }
        /// <summary>
        /// Gets or sets the max time the cement may be in the tank
        /// </summary>
        public int MaxTime4Cement
        {
            get
            {
                return this.maxTime4Cement;
            }
            set
            {
                if (value <= 0)
                    throw new Exception("The max time until tank must be cleaned must be above 0 for cement truck!");
                else
                    this.maxTime4Cement = value;
            }
        }
        /// <summary>
        /// Get or sets if the truck has unlimited capacity
        /// </summary>
        public bool UnlimitedCapacity
        {
            get
            {
                return this.unlimitedCapacity;
            }
            set
            {
                this.unlimitedCapacity = value;
            }
        }
        /// <summary>
        /// the number of times the truck has been filled from each station
        /// </summary>
        public int[] TimesFilled;
        /// <summary>
        /// the summarised time it took to fill the truck each time
        /// </summary>
        public double[] TotalTimes4Fill;
        /// <summary>
        /// the total number of faces to fill up from
        /// </summary>
        public int TotalFaces;

        public int TotalTimesFilled
        {
            get
            {
                int total = 0;
                if (this.TimesFilled != null)
                    for (int i = 0; i < TimesFilled.Length; i++)
                    {
                        total += this.TimesFilled[i];
                    }
                return total;
            }
        }

        public double AvgTimeFilled
        {
            get
            {
                double total = 0;
                if (this.TotalTimes4Fill != null)
                    for (int i = 0; i < TotalTimes4Fill.Length; i++)
                    {
                        total += this.TotalTimes4Fill[i];
                    }
                if (TotalTimesFilled == 0)
                    return 0;
                return total / (double)this.TotalTimesFilled;
            }
        }
        /// <summary>
        /// Get max features supported by concrete vehicles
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
