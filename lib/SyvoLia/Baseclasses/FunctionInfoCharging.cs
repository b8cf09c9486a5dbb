/*
 * Holds the charging function's settings, filed under the LoadingBlast activity type: the time to
 * fill the charger and its capacity. Both values are checked by their property setters. They are
 * written under fixed keys with version 1 and read back for versions 0 and 1.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for FunctionInfoCharging.
	/// </summary>
    [Serializable]
    public class FunctionInfoCharging : FunctionInfo, System.Runtime.Serialization.ISerializable
	{
        #region private variables
        /// <summary>
        /// Time to fill up the charger
        /// </summary>
        private int timeToFill = (int)30.0 * 60;  // In seconds
        /// <summary>
        /// A value of -1 means unlimited, and the Capacity setter accepts only -1 or a positive
        /// value. The time to fill above starts at (int)30.0 * 60 = 1800.
        /// </summary>
        private int capacity = (int)-1;  // Unlimited ( kg ?)
        #endregion

        #region construction/destruction
        public FunctionInfoCharging()
            : base(ActivityTypeEnum.LoadingBlast, SubTypeEnum.Both)
        { }
        #endregion

        #region Serialization and Deserialization
        protected FunctionInfoCharging(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int ver = 0;
            // A missing ficVersion key is read as version 0, which uses the same keys as version
            // 1.
            try { ver = info.GetInt32("ficVersion"); }
            catch { ver = 0; };
            switch (ver)
            {
                case 0:
                case 1:
                    // The fields are assigned directly here, so stored values skip the checks in
                    // the Capacity and TimeToFill setters.
                    timeToFill = info.GetInt32("timeToFill");
                    capacity = info.GetInt32("capacity");
                    break;
                default:
                    throw new Exception("Not supported version for multi functional list class!");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Parameters
            info.AddValue("ficVersion", 1);
            info.AddValue("timeToFill", timeToFill);
            info.AddValue("capacity", capacity);
        }
        #endregion
        #region properties

        public int Capacity
        {
            get { return capacity; }
            set
            {
                // For example, 0 and -5 throw, while -1 and 1 are kept.
                if (value == -1 || value > 0)
                    capacity = value;
                else
                    throw new Exception("Capacity for charger function must be above 0 or -1!");
            }
        }

        public int TimeToFill
        {
            get { return timeToFill; }
            set
            {
                // Zero is allowed here, unlike for Capacity; only negative values throw.
                if (value < 0)
                {
                    throw new Exception("Time to fill up for charger must be 0 or above!");
                }
                timeToFill = value;
            }
        }
        #endregion
    }
}
