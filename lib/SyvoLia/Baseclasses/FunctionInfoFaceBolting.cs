/*
 * Holds the face bolting function's settings: the activity features to use and an optional list of
 * bolt activity time distributions. These are added to the base function data and saved under
 * version 1 keys.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for FunctionInfoFaceBolting.
	/// </summary>
    [Serializable]
    public class FunctionInfoFaceBolting : FunctionInfo, System.Runtime.Serialization.ISerializable
	{
        #region private variables
        public ActivityFeaturesEnum ActivityFeatures = ActivityFeaturesEnum.All;
        /// <summary>
        /// This starts as null and is stored as it is, so a deserialized object can hold null here.
        /// </summary>
        public DistributionInfoList BoltActivityTimes = null;
        #endregion

        #region construction/destruction
        public FunctionInfoFaceBolting(SubTypeEnum subType)
            : base(ActivityTypeEnum.FaceBolting, subType)
        { }
        #endregion
        #region Serialization and Deserialization
        protected FunctionInfoFaceBolting(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int ver = 0;
            // If the fibVersion key is missing, the thrown exception is caught and version 0 is
            // used. It reads the same two keys as version 1.
            try { ver = info.GetInt32("fibVersion"); }
            catch { ver = 0; }
            switch (ver)
            {
                case 0:
                case 1:
                    ActivityFeatures = (ActivityFeaturesEnum)info.GetValue("ActivityFeatures", typeof(ActivityFeaturesEnum));
                    BoltActivityTimes = (DistributionInfoList)info.GetValue("BoltActivityTimes", typeof(DistributionInfoList));
                    break;
                default:
                    // Any version other than 0 or 1 makes deserialization fail with this
                    // exception.
                    throw new Exception("Not supported version for multi functional list class!");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data goes first, then the version and the two settings under the names the
            // constructor above expects.
            base.GetObjectData(info, context);

            // Parameters
            info.AddValue("fibVersion", 1);
            info.AddValue("ActivityFeatures", ActivityFeatures);
            info.AddValue("BoltActivityTimes", BoltActivityTimes);
        }
        #endregion
	}
}
