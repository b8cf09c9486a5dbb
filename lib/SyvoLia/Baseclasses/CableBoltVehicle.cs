/*
 * Defines a mine vehicle whose only activity is cable bolting, with activity times measured per
 * meter. It adds a version marker to the base serialized data and keeps its activity time list in
 * step with the chosen distribution type.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    // Vehicle made for cable bolting.
    [Serializable]
    public class CableBoltVehicle : MineVehicle, ISerializable
    {
        public CableBoltVehicle(string name, int id)
            : base(name, id, VehicleTypeEnum.CableBolter)
        {
            PossibleActivities = new ActivityTypeEnum[] { ActivityTypeEnum.Cablebolting };
        }

        /// <summary>
        /// Must by present because of serialization
        /// </summary>
        protected CableBoltVehicle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Streams without the "cbVer" entry make GetInt32 throw a SerializationException,
            // which is swallowed so that the base state alone still loads.
            try
            {
                int vsn = info.GetInt32("cbVer");
            }
            catch
            {
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("cbVer", 1);
        }

        #region properties

        public override DistributionInfo.DistributionEnum ActivityTimeType
        {
            get
            {
                return base.ActivityTimeType;
            }

            // The base value is stored first. A missing list is then created per meter with that
            // distribution; otherwise only its distribution type changes.
            set
            {
                base.ActivityTimeType = value;
                if (ActivityTimes == null)
                {
                    ActivityTimes = CreateActivityTimesType(true, value, ValueBasisEnum.PerMeter);
                    return;
                }
                ActivityTimes.DistributionType = value;
            }
        }

        #endregion

    }
}
