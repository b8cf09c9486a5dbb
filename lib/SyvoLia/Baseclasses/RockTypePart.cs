using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// The share of one rock property in the rock at a location, in percent.
    /// </summary>
    [Serializable]
    public class RockTypePart
    {
        /// <summary>
        /// The ID of the rock property (RockProfile.ID)
        /// </summary>
        public int RockProfileID;

        /// <summary>
        /// The share of the rock property, in percent
        /// </summary>
        public int PercentAmount;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rockProfileID">The ID of the rock property</param>
        /// <param name="percentAmount">The share in percent</param>
        public RockTypePart(int rockProfileID, int percentAmount)
        {
            RockProfileID = rockProfileID;
            PercentAmount = percentAmount;
        }
    }
}
