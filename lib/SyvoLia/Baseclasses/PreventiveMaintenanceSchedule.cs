/*
 * Groups up to four PreventiveMaintenanceBase rules into one schedule that has an upper limit in
 * seconds, where -1 means no limit. SetPM fills the list with default rules up to the requested
 * index before placing one, so gaps hold default objects, while an explicit null can still sit in
 * any slot. GetPM replaces a null slot with a new rule. Serialization writes a count, the limit,
 * and for each slot a presence flag plus the rule when present, so null slots are skipped on
 * reading and later rules move down one index.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class PreventiveMaintenanceSchedule : ISerializable
    {
        /// <summary>
        /// Caps the indices SetPM accepts and the number of slots read from version 0 data.
        /// </summary>
        private const int MAX_PM_CONFIG = 4;

        public List<PreventiveMaintenanceBase> PMList = new List<PreventiveMaintenanceBase>();
        /// <summary>
        /// -1 is the no-limit marker that PMScheduleMulti tests for with &lt; 0.
        /// </summary>
        public double PMUpperLimit = -1;

        public int NumberOfBasePM
        {
            get { return this.PMList.Count; }
        }

        public PreventiveMaintenanceSchedule()
        {
        }

        #region Serialization
        /// <summary>
        /// Restore from serialized dato
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected PreventiveMaintenanceSchedule(SerializationInfo info, StreamingContext context)
        {
            // A stream with no pmsVer makes GetInt32 throw, and ver stays 0.
            int ver = 0, count;
            try
            {
                ver = info.GetInt32("pmsVer");
            }
            catch
            {
            }
            switch (ver)
            {
                case 0:
                    // Version 0 has no count, so all four flag keys are read; GetBoolean throws if
                    // any of them is missing.
                    for (int i = 0; i < PreventiveMaintenanceSchedule.MAX_PM_CONFIG; i++)
                    {
                        if (info.GetBoolean(string.Format("PMbase{0}", i)))
                        {
                            this.PMList.Add((PreventiveMaintenanceBase)info.GetValue(string.Format("PMbase{0}data", i), typeof(PreventiveMaintenanceBase)));
                        }
                    }
                    break;
                case 1:
                    count = info.GetInt32("pmsC");
                    for (int i = 0; i < count; i++)
                    {
                        if (info.GetBoolean(string.Format("PMbase{0}", i)))
                        {
                            this.PMList.Add((PreventiveMaintenanceBase)info.GetValue(string.Format("PMbase{0}data", i), typeof(PreventiveMaintenanceBase)));
                        }
                    }
                    break;
                // Only version 2 stores the limit; versions 0 and 1 leave PMUpperLimit at -1.
                case 2:
                    count = info.GetInt32("pmsC");
                    this.PMUpperLimit = info.GetDouble("pUL");
                    for (int i = 0; i < count; i++)
                    {
                        if (info.GetBoolean(string.Format("PMbase{0}", i)))
                        {
                            this.PMList.Add((PreventiveMaintenanceBase)info.GetValue(string.Format("PMbase{0}data", i), typeof(PreventiveMaintenanceBase)));
                        }
                    }
                    break;
                // An unknown version leaves the list empty and the limit at -1.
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
            info.AddValue("pmsVer", 2);
            info.AddValue("pmsC", this.PMList.Count);
            info.AddValue("pUL", this.PMUpperLimit);
            for (int i = 0; i < this.PMList.Count; i++)
            {
                // A null slot stores only a false flag and no data key.
                if (this.PMList[i] == null)
                    info.AddValue(string.Format("PMbase{0}", i), false);
                else
                {
                    info.AddValue(string.Format("PMbase{0}", i), true);
                    info.AddValue(string.Format("PMbase{0}data", i), this.PMList[i]);
                }
            }
        }
        #endregion

        #region "Access methods"
        public void SetPM(PreventiveMaintenanceBase pm, int index)
        {
            if (index < 0 || index >= PreventiveMaintenanceSchedule.MAX_PM_CONFIG)
                throw new Exception(string.Format("Adding new preventive maintenances must be on index 0 to {0}!", MAX_PM_CONFIG - 1));
            // Pads the list with default rules, so SetPM(x, 2) on an empty list adds three entries
            // and overwrites the last one; pm itself may be null.
            while (index >= this.PMList.Count)
            {
                this.PMList.Add(new PreventiveMaintenanceBase());
            }
            this.PMList[index] = pm;
        }

        public PreventiveMaintenanceBase GetPM(int index, bool shallCreateIfNotExist)
        {
            // Only existing slots are accepted; a null slot is filled with a new default rule,
            // which is returned.
            if (index < 0 || index >= PMList.Count)
                throw new Exception(string.Format("Getting a preventive maintenances must be on index 0 to {0}!", PMList.Count - 1));
            if (PMList[index] == null)
                PMList[index] = new PreventiveMaintenanceBase();
            return PMList[index];
        }

        public bool Verify(out string error)
        {
            int cnt = 0;
            error = "";

            // Skips leading nulls; the check passes only with at least one non-null entry, so an
            // empty list fails too.
            while (cnt < PMList.Count && PMList[cnt] == null)
                cnt++;
            if (cnt >= PMList.Count)
                error += string.Format("All PM entries cannot be empty!");

            if (error.Length == 0)
                return true;
            return false;
        }
        #endregion
    }
}
