using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A top transfer pass that belongs to a bottom transfer pass.
    /// </summary>
    [Serializable]
    public class TransferPassInfo
    {
        /// <summary>
        /// The top transfer pass
        /// </summary>
        public TopTransferPassData Location;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="location">The top transfer pass</param>
        public TransferPassInfo(TopTransferPassData location)
        {
            Location = location;
        }
    }
}
