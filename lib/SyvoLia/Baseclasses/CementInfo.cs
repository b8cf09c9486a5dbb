using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A cement type delivered by a cement station, and the speed with which a vehicle is filled with it.
    /// </summary>
    [Serializable]
    public class CementInfo
    {
        /// <summary>
        /// The ID of the cement type (Guid.Empty for any)
        /// </summary>
        public Guid CementID;

        /// <summary>
        /// The fill speed
        /// </summary>
        public double FillSpeed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cementID">The ID of the cement type (Guid.Empty for any)</param>
        /// <param name="fillSpeed">The fill speed</param>
        public CementInfo(Guid cementID, double fillSpeed)
        {
            CementID = cementID;
            FillSpeed = fillSpeed;
        }
    }
}
