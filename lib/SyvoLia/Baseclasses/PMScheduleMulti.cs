/*
 * Holds up to four preventive maintenance schedules, each with an upper limit in seconds, and
 * keeps those limits in ascending order as they are set and checked. The indexer adds empty
 * schedules as needed. SetPMData and SetUpperLimit work only on indices that already exist, so
 * callers must reach an index through the indexer first. Serialization writes version 2, where
 * each schedule stores its own limit. Version 1 streams, which keep the limits in a separate
 * array, are merged in the constructor; version 0 streams are merged in OnDeserialization once the
 * whole graph is loaded. A negative limit means no limit and ends the chain of limits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class PMScheduleMulti : ISerializable, IDeserializationCallback
    {
        public const int MAX_ALLOWED_PM = 4;

        public bool EnableDifferentPMs;
        public bool Enable;

        /// <summary>
        /// Version 0 data is held here until OnDeserialization: the schedules and a parallel array
        /// of upper limits, matched by index.
        /// </summary>
        private PreventiveMaintenanceSchedule[] temp;
        private double[] upperLimits;

        public PreventiveMaintenanceSchedule this[int index]
        {
            get
            {
                if (index < 0 || index >= MAX_ALLOWED_PM)
                    throw new Exception(string.Format("Index for PM schedules must be between 0 and {0}!", MAX_ALLOWED_PM - 1));
                // Pads the list with empty schedules, so reading index 2 of a one-item list adds
                // two entries and returns the last; a read can therefore change Count.
                while (index >= this.PMSchedules.Count)
                {
                    this.PMSchedules.Add(new PreventiveMaintenanceSchedule());
                }
                return this.PMSchedules[index];
            }
        }

        public int Count
        {
            get
            {
                // Counts stored entries only, which can be fewer than MAX_ALLOWED_PM until the
                // indexer fills the gaps.
                return this.PMSchedules.Count;
            }
        }

        public PMScheduleMulti()
        {
        }

        List<PreventiveMaintenanceSchedule> PMSchedules = new List<PreventiveMaintenanceSchedule>(MAX_ALLOWED_PM);

        #region Serialization
        /// <summary>
        /// Restore from serialized dato
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected PMScheduleMulti(SerializationInfo info, StreamingContext context)
        {
            // A stream with no pmVer entry makes GetInt32 throw; the empty catch leaves ver at 0,
            // so such streams take the oldest path.
            int ver = 0;
            try
            {
                ver = info.GetInt32("pmVer");
            }
            catch
            {
            }
            switch (ver)
            {
                case 0:
                    this.EnableDifferentPMs = info.GetBoolean("enabledifferentpm");
                    this.Enable = info.GetBoolean("enablepm");
                    this.upperLimits = (double[])info.GetValue("pmupperlimitseconds", typeof(double[]));
                    // The array is only kept here and merged in OnDeserialization, since objects
                    // in the graph may not be fully restored while this constructor runs; the list
                    // stays empty until then.
                    this.temp = (PreventiveMaintenanceSchedule[])info.GetValue("pmschedules", typeof(PreventiveMaintenanceSchedule[]));
                    if (temp != null)
                        this.PMSchedules = new List<PreventiveMaintenanceSchedule>();
                    break;
                case 1:
                    this.EnableDifferentPMs = info.GetBoolean("EDPM");
                    this.Enable = info.GetBoolean("EPM");
                    this.upperLimits = (double[])info.GetValue("PUL", typeof(double[]));
                    this.PMSchedules = (List<PreventiveMaintenanceSchedule>)info.GetValue("PMS", typeof(List<PreventiveMaintenanceSchedule>));
                    // Version 1 keeps the limits in a separate array; each limit is copied into
                    // the schedule at the same index, and a new schedule is created where the list
                    // holds null.
                    for (int i = 0; i < this.upperLimits.Length; i++)
                    {
                        if (this.PMSchedules[i] == null)
                            this.PMSchedules[i] = new PreventiveMaintenanceSchedule();
                        this.PMSchedules[i].PMUpperLimit = this.upperLimits[i];
                    }
                    break;
                // In the current layout each schedule carries its own PMUpperLimit, so nothing
                // needs merging.
                case 2:
                    this.EnableDifferentPMs = info.GetBoolean("EDPM");
                    this.Enable = info.GetBoolean("EPM");
                    this.PMSchedules = (List<PreventiveMaintenanceSchedule>)info.GetValue("PMS", typeof(List<PreventiveMaintenanceSchedule>));
                    break;
                // An unknown version leaves both flags false and the list empty.
                default:
                    break;
            }
        }

        /// <summary>
        /// Get serialized object
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Always writes version 2 with the short keys that case 2 reads back.
            info.AddValue("pmVer", 2);
            info.AddValue("EDPM", this.EnableDifferentPMs);
            info.AddValue("EPM", this.Enable);
            info.AddValue("PMS", this.PMSchedules);
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Runs after the whole graph is deserialized. Null array entries are dropped, so later
            // schedules move down one index, while upperLimits[i] still follows the array
            // position.
            if (temp != null)
            {
                this.PMSchedules.Clear();
                for (int i = 0; i < temp.Length; i++)
                {
                    if (temp[i] != null)
                    {
                        temp[i].PMUpperLimit = upperLimits[i];
                        PMSchedules.Add(temp[i]);
                    }
                }
                // Clearing temp keeps a second callback from merging again.
                temp = null;
            }
        }
        #endregion
        #region "Access methods"
        /// <summary>
        /// Replaces the schedule at pmIndex and gives it the limit in seconds; a null pm instead
        /// resets that slot to an empty schedule and returns before the checks.
        /// </summary>
        public void SetPMData(PreventiveMaintenanceSchedule pm, int upperLimitSeconds, int pmIndex)
        {
            string error = "";

            // Remove PM
            if (pm == null)
            {
                this.PMSchedules[pmIndex] = new PreventiveMaintenanceSchedule();
                return;
            }
            if (pmIndex < 0 || pmIndex > this.PMSchedules.Count - 1)
                throw new Exception(string.Format("Index for PM schedules must be between 0 and {0}!", this.PMSchedules.Count - 1));
            if (!pm.Verify(out error))
                throw new Exception(error);

            // A positive limit must exceed a positive limit at pmIndex - 1. For example, a
            // previous limit of 3600 and a new one of 3600 throws, while 3601 passes; a zero or
            // negative value on either side skips the check.
            if (pmIndex > 0 && upperLimitSeconds > 0 && this.PMSchedules[pmIndex - 1].PMUpperLimit > 0 && this.PMSchedules[pmIndex - 1].PMUpperLimit >= upperLimitSeconds)
                throw new Exception("The precieding upper limit must be below the value for this index!");

            this.PMSchedules[pmIndex] = pm;

            // Every negative input is stored as -1, the no-limit marker.
            if (upperLimitSeconds < 0)
                upperLimitSeconds = -1;
            pm.PMUpperLimit = upperLimitSeconds;
        }

        /// <summary>
        /// Walks the limits in order, tracking the last positive one. A smaller positive limit adds
        /// an error line, zero is skipped, and the first negative limit ends the scan. For example,
        /// limits of 3600, 1800 and -1 report index 1. All errors collect into one string.
        /// </summary>
        public bool Verify(out string error)
        {
            error = "";
            double upperLimit = 0;
            for (int i = 0; i < this.PMSchedules.Count; i++)
            {
                if (this.PMSchedules[i].PMUpperLimit > 0)
                {
                    if (upperLimit > this.PMSchedules[i].PMUpperLimit)
                        error += string.Format("Upper limit at index {0} must be infinite or greater than the last upper limit assigned!\n", i);
                    else
                        upperLimit = this.PMSchedules[i].PMUpperLimit;
                }
                else if(this.PMSchedules[i].PMUpperLimit < 0)
                {
                    break;
                }
            }
            // With both flags on, at least one positive limit is required before any negative one.
            if (upperLimit == 0 && this.Enable && this.EnableDifferentPMs)
                error += "PM is enabled but no upper limits is specified!\n";

            if (error != "")
                return false;
            return true;
        }

        /// <summary>
        /// Takes hours and stores seconds, so 1.5 hours becomes 5400.
        /// </summary>
        public void SetUpperLimit(int pmIndex, double hour)
        {
            if (pmIndex < 0 || pmIndex >= this.PMSchedules.Count)
                throw new Exception(string.Format("The upper limit index is out of range! It must be between 0 and {0}!", this.PMSchedules.Count - 1));

            // The check against the previous limit is done in seconds, hence hour * 3600.
            if (pmIndex > 0 && hour > 0 && this.PMSchedules[pmIndex - 1].PMUpperLimit > 0 && this.PMSchedules[pmIndex - 1].PMUpperLimit >= hour * 3600)
                throw new Exception("The precieding upper limit must be below the value for this index!");
            double seconds;
            // A negative value sets this limit and every later limit to -1, so no entry after a
            // no-limit entry keeps a limit.
            if (hour < 0)
            {
                hour = -1;
                for (int i = pmIndex + 1; i < this.PMSchedules.Count; i++)
                {
                    this.PMSchedules[i].PMUpperLimit = hour;
                }
            }
            else
            {
                hour *= 3600;
                // If the next limit is set but would fall below the new value, every following
                // non-negative limit shifts by the amount this one grows. Example: limits of 3600
                // and 7200 with index 0 set to 3 hours give a shift of 10800 - 3600 = 7200, so
                // index 1 becomes 14400.
                if (pmIndex < this.PMSchedules.Count - 1 && this.PMSchedules[pmIndex + 1].PMUpperLimit >= 0 && this.PMSchedules[pmIndex + 1].PMUpperLimit < hour)
                {
                    seconds = hour - this.PMSchedules[pmIndex].PMUpperLimit;
                    for (int i = pmIndex + 1; i < this.PMSchedules.Count && this.PMSchedules[i].PMUpperLimit >= 0; i++)
                    {
                        this.PMSchedules[i].PMUpperLimit += seconds;
                    }
                }
            }
            this.PMSchedules[pmIndex].PMUpperLimit = hour;
        }
        #endregion
    }
}
