using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A user defined activity a vehicle is allowed to perform.
    /// </summary>
    [Serializable]
    public class ActivityInfoForUserActivity : ActivityInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info">The allowed user defined activity</param>
        public ActivityInfoForUserActivity(ActivityInfo info)
            : base(info)
        {
        }
    }
}
