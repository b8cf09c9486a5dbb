/*
 * Holds an on/off switch and two minimum work-time thresholds: before a break and before shift
 * end.
 */
using System;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class WorkConstraints
    {
        #region Members
        public bool Enabled;
        public int MinimumWorkTimeBeforeBreak;
        public int MinimumWorkTimeBeforeShiftEnd;
        #endregion
    }
}
