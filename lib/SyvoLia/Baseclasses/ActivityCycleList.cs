using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Summary description for ActivityCycle.
	/// </summary>
    [Serializable]
    public class ActivityCycleList : System.Collections.Generic.List<ActivityCycle>
    {
        #region variables
        private Guid useAsDefaultGUID = Guid.Empty;
        #endregion
        #region construction and destruction
        public ActivityCycleList() { }
        #endregion
        #region help methods
        public ActivityCycle FindCycle(Guid guid)
        {
            for (int i = 0; i < this.Count; ++i)
                if (this[i].GUID == guid)
                {
                    return this[i];
                }
            return null;
        }

        public new void Remove(ActivityCycle cycle)
        {
            // The GUID must be removed in a front level control if it do not exist in the list anymore
            if (cycle.GUID == useAsDefaultGUID)
                useAsDefaultGUID = Guid.Empty;

            base.Remove(cycle);
        }

        public new void RemoveAt(int index)
        {
            // The GUID must be removed in a front level control if it do not exist in the list anymore
            if (this[index].GUID == useAsDefaultGUID)
                useAsDefaultGUID = Guid.Empty;

            base.RemoveAt(index);
        }

        public List<ActivityCycle> FindCycles(ActivityTypeEnum type, int level)
        {
            List<ActivityCycle> cycles = new List<ActivityCycle>(5);

            Activity act = null;
            for (int i = 0; i < this.Count; ++i)
            {
                act = this[i].FindActivityOfLevel(type, level);
                if (act != null)
                    cycles.Add(this[i]);
            }

            if (cycles.Count > 0)
                return cycles;
            else
                return null;
        }

        public List<ActivityCycle> FindCycles(ActivityCycle.ActivityListTypeEnum type)
        {
            List<ActivityCycle> cycles = new List<ActivityCycle>(5);

            for (int i = 0; i < this.Count; ++i)
            {
                if (this[i].ActivityListType == type)
                    cycles.Add(this[i]);
            }
            if (cycles.Count > 0)
                return cycles;
            else
                return null;
        }

        /// <summary>
        /// When the face profile list changes, the cycles must be informed so that they can check 
        /// their settings and add or remove time registers so that these are updated to the current situation
        /// </summary>
        public void FaceProfileListChanged(FaceProfileList list)
        {
            try
            {
                for (int i = 0; i < this.Count; ++i)
                    this[i].FaceProfileListChanged(list);
            }
            catch { }
        }

        public List<Guid> FindExisting(ActivityCycleList list)
        {
            List<Guid> found = new List<Guid>(5);

            for (int i = 0; i < list.Count; ++i)
            {
                if (this.FindCycle(list[i].GUID) != null)
                {
                    found.Add(list[i].GUID);
                }
            }
            return found;
        }
        #endregion
        #region properties
        public Guid DefaultGuidForNewSections
        {
            get { return useAsDefaultGUID; }
            set
            {
                if (value == Guid.Empty)
                {
                    useAsDefaultGUID = value;
                }
                else // Should point to a valid GUID
                {
                    if (this.Count == 0)
                        useAsDefaultGUID = Guid.Empty;
                    int i = 0;
                    for (i = 0; i < this.Count; ++i)
                    {
                        if (this[i].GUID == value)
                            break;
                    }
                    if (i < Count)
                        useAsDefaultGUID = value;
                    else
                        useAsDefaultGUID = Guid.Empty;
                }
            }
        }
        #endregion
    }
}
