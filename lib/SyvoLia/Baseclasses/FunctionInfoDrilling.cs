/*
 * Holds the drilling function's settings: the length drilled per cycle, 5 m by default, and a
 * running total of meters developed for statistics. Both are serialized under version 1 keys and
 * read back for versions 0 and 1. Reset clears only the statistic.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Class to serve information about the function drilling
    /// </summary>
    [Serializable]
    public class FunctionInfoDrilling : FunctionInfo, System.Runtime.Serialization.ISerializable
    {
        #region private variables
        /// <summary>
        /// Meters developed, used for statistics
        /// </summary>
        public double StatisticsMetersDeveloped;
        /// <summary>
        /// Length drilled in a cycle
        /// </summary>
        public double DrillLength = 5;  // In meters
        #endregion

        #region construction/destruction
        public FunctionInfoDrilling()
            : base(ActivityTypeEnum.Drilling, SubTypeEnum.Both)
        { }
        #endregion

        #region Serialization and Deserialization
        protected FunctionInfoDrilling(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            int ver = 0;
            // A stream without the fidVersion key counts as version 0, which reads the same two
            // keys.
            try { ver = info.GetInt32("fidVersion"); }
            catch { ver = 0; }
            switch (ver)
            {
                case 0:
                case 1:
                    DrillLength = info.GetDouble("DrillLength");
                    // A version 0 stream must also hold this key; otherwise GetDouble throws and
                    // deserialization fails.
                    StatisticsMetersDeveloped = info.GetDouble("StatisticsMetersDeveloped");
                    break;
                default:
                    // Versions above 1 are rejected with an exception.
                    throw new Exception("Not supported version for multi functional list class!");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Parameters
            info.AddValue("fidVersion", 1);
            // These key names must match the ones read in the deserialization constructor.
            info.AddValue("DrillLength", DrillLength);
            info.AddValue("StatisticsMetersDeveloped", StatisticsMetersDeveloped);
        }
        #endregion
        #region Help methods
        /// <summary>
        /// Calls the base reset first, then zeroes the meters statistic. DrillLength is
        /// configuration and keeps its value.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            StatisticsMetersDeveloped = 0;
        }
        #endregion
    }
}
