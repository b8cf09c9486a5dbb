using System;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// A conveyor start location and its length to the conveyor end location.
    /// </summary>
    public class ConveyorInfo
    {
        /// <summary>
        /// The conveyor start location
        /// </summary>
        public ConveyorLocationData Location;

        /// <summary>
        /// The length from the start location to the end location, in meters
        /// </summary>
        public int LengthInMeters;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="location">The conveyor start location</param>
        /// <param name="lengthInMeters">The length to the end location, in meters</param>
        public ConveyorInfo(ConveyorLocationData location, int lengthInMeters)
        {
            Location = location;
            LengthInMeters = lengthInMeters;
        }
    }
}
