/*
 * Describes one preventive maintenance rule: its type (none, by operating hours or weekly), when
 * it starts, its period and how long each service takes. Its setters reject values outside fixed
 * ranges. Fields are written under version 1 keys. The reading constructor reads versions 0 and 1
 * the same way and throws for any other version.
 */
using System;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// PreventiveMaintenanceBase defines preventive maintenance based on weekly, opHour and ..., 
    /// and schedule for truck to have preventive maintenance, deciding how frequently the preventive 
    /// maintenance happens and it defines how long it lasts.
    /// </summary>
    [Serializable]
    public class PreventiveMaintenanceBase : ISerializable
    {
        /// <summary>
        /// Shared upper bound for PeriodLength and TimeToPerformInSeconds, just below int.MaxValue.
        /// </summary>
        const int MAX = 2000000000;

        public enum PMTypeEnum { None, OpHours, Weekly };
        public PMTypeEnum Type = PMTypeEnum.None;
        public DayOfWeek StartDay = DayOfWeek.Monday;
        int periodLength = 1;   // in hour
        double startTime; // from 0 to 24
        int timeToPerformInSeconds = 100;   // in seconds
        int startWeek = 0;

        public PreventiveMaintenanceBase()
        {

        }

        /**
         * Get serialized object
         */
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the private fields directly, so values are stored as they are, without
            // passing through the property checks.
            info.AddValue("PMVersion", 1);
            info.AddValue("Type", Type);
            info.AddValue("StartDay", StartDay);
            info.AddValue("m_PeriodLength", periodLength);
            info.AddValue("m_StartTime", startTime);
            info.AddValue("m_Time2ServeSeconds", timeToPerformInSeconds);
            info.AddValue("startWeek", startWeek);
        }

        /**
         * Restore from serialized dato
         */
        protected PreventiveMaintenanceBase(SerializationInfo info, StreamingContext context)
        {
            // A missing PMVersion makes GetInt32 throw; ver stays 0, and the stream is read with
            // the version 1 keys.
            int ver = 0;
            try
            {
                ver = info.GetInt32("PMVersion");
            }
            catch
            {
            }
            switch (ver)
            {
                case 0:     // Deprecated version
                case 1:
                    Type = (PMTypeEnum)info.GetValue("Type", typeof(PMTypeEnum));
                    StartDay = (DayOfWeek)info.GetValue("StartDay", typeof(DayOfWeek));
                    periodLength = info.GetInt32("m_PeriodLength");
                    startTime = info.GetDouble("m_StartTime");
                    timeToPerformInSeconds = info.GetInt32("m_Time2ServeSeconds");
                    // startWeek is read only if present; without it the field keeps its
                    // initializer value of 0.
                    try
                    {
                        startWeek = info.GetInt32("startWeek");
                    }
                    catch
                    {
                    }
                    break;
                // Unlike the two schedule classes, an unknown version throws instead of leaving
                // the defaults.
                default:
                    throw new Exception("Not supported version for the PM Base class!");
            }
        }
        #region "Properties"
            public int PeriodLength
        {
            get
            {
                return periodLength;
            }
            set
            {
                // Zero is allowed only while Type is None, so Type must be set before
                // PeriodLength: with Weekly, 0 throws; with None, 0 is stored.
                if (value == 0 && this.Type != PMTypeEnum.None)
                    throw new Exception("Period length cannot be 0 when type is other than None");
                if (value < 0 || value > MAX)
                    throw new Exception(string.Format("Period length must be between 0 and {0}", MAX));
                periodLength = value;
            }
        }

        public double StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                // Hours of the day with both ends included, so 24 is accepted.
                if (value < 0 || value > 24)
                    throw new Exception("Start time must be between 0 and 24");
                startTime = value;
            }
        }

        public int TimeToPerformInSeconds
        {
            get
            {
                return timeToPerformInSeconds;
            }
            set
            {
                if (value < 0 || value > MAX)
                    throw new Exception(string.Format("Time to serve must be between 0 and {0}", MAX));
                timeToPerformInSeconds = value;
            }
        }

        public int StartWeek
        {
            get { return this.startWeek; }
            set
            {
                // Week 0 is accepted as well as weeks 1 to 52.
                if (value < 0 || value > 52)
                    throw new Exception("Start week for PM schedule must be between 0 and 52!");
                this.startWeek = value;
            }
        }
        #endregion
    }
}
