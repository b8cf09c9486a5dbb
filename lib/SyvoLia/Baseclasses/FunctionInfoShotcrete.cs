/*
 * Holds the shotcreting function's settings: a tank volume in litres, the longest time before the
 * tank must be cleaned, and an UnlimitedCapacity switch. The two numeric values are guarded by
 * setters that reject zero and below. They are written with version 1 and read back for versions 0
 * and 1.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for FunctionInfoShotcrete.
	/// </summary>
    [Serializable]
    public class FunctionInfoShotcrete : FunctionInfo
	{
        #region public variables
        public bool UnlimitedCapacity = true;
        #endregion
        
        #region private variables
        private int tankVolumeInLitres = 5000;
        /// <summary>
        /// 6 * 60 * 60 gives 21600.
        /// </summary>
        private int maxTime4Cement = 6 * 60 * 60;
        #endregion

        #region construction/destruction
        public FunctionInfoShotcrete(SubTypeEnum subType)
            : base(ActivityTypeEnum.Shotcreting, subType)
        { }
        #endregion
        #region Serialization and Deserialization
        protected FunctionInfoShotcrete(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int ver = 0;
            // A stream without the fisVersion key is treated as version 0, which reads the same
            // keys.
            try { ver = info.GetInt32("fisVersion"); }
            catch { ver = 0; }
            switch (ver)
            {
                case 0:
                case 1:
                    // Read straight into the fields, so stored values bypass the positive-value
                    // checks in the setters.
                    tankVolumeInLitres = info.GetInt32("tankVolumeInLitres");
                    maxTime4Cement = info.GetInt32("maxTime4Cement");
                    break;
                default:
                    // Versions above 1 are rejected.
                    throw new Exception("Not supported version for multi functional list class!");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Parameters
            info.AddValue("fisVersion", 1);
            info.AddValue("tankVolumeInLitres", tankVolumeInLitres);
            info.AddValue("maxTime4Cement", maxTime4Cement);
        }
        #endregion
        #region properties

        public int TankVolumeInLitres
        {
            get { return tankVolumeInLitres; }
            set
            {
                // For example, 0 or -100 throws, while 1 is stored.
                if (value <= 0)
                {
                    throw new Exception("The tank volume must be above 0 for concrete function!");
                }
                tankVolumeInLitres = value;
            }
        }

        public int MaxTime4Cement
        {
            get { return maxTime4Cement; }
            set
            {
                // Same rule as the tank volume: only values above 0 are stored.
                if (value <= 0)
                {
                    throw new Exception("The max time until tank must be cleaned must be above 0 for concrete function!");
                }
                maxTime4Cement = value;
            }
        }

        #endregion
    }
}
