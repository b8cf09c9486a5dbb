using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Information about ventilation disturbance due to light vehicle requirements on the mine. This class
    /// contains a signle disturbance
    /// </summary>
    [Serializable]
    public class LightVehicleDisturbanceInfo
    {
        /// <summary>
        /// GUID of this, will be used for selecting between several possible objects of this type
        /// </summary>
        public Guid GUID
        {
            get;
            private set;
        }
        /// <summary>
        /// Create with a certain GUID
        /// </summary>
        public LightVehicleDisturbanceInfo(Guid gd)
        {
            if (gd.Equals(Guid.Empty))
                GUID = Guid.NewGuid();
            else 
                GUID = gd;
        }

        /// <summary>
        /// Time duration between disturbance instances in seconds
        /// </summary>
        public int TimeBetweenDisturbancesInSeconds;
        /// <summary>
        /// Time of a disturbance instance
        /// </summary>
        public int TimePerDisturbance;
        /// <summary>
        /// Simulation time to start disturbances
        /// </summary>
        public double StartTime;
        /// <summary>
        /// Simultaion time to end disturbances
        /// </summary>
        public double EndTime;
        /// <summary>
        /// Days during which the disturbance occurs
        /// </summary>
        public WeekdaysList ValidDays;

        /// <summary>
        /// Verify that data is valid
        /// </summary>
        /// <param name="error">Error</param>
        /// <returns>True if ok</returns>
        public bool Verify(out string error)
        {
            error = "";
            if (StartTime >= EndTime)
            {
                error += "Start time must be less than end time!";
            }
            if (error == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if the disturbance occur at the specified datetime, using the valid days
        /// </summary>
        /// <param name="dt">datetime to check</param>
        /// <returns>True if occur</returns>
        public bool OccurAtDate(DateTime dt)
        {
            if (ValidDays == null ||
                ValidDays.Count == 0 || 
                ValidDays.Contains(dt.DayOfWeek))
            {
                return true;
            }
            return false;
        }
    }
}
