using System;

namespace SyvoLia.Baseclasses
{
    [Serializable]
    public class TruckBehaviour
    {
        /// <summary>
        /// In Case the Equipment History is changed after it has been added to the dispatching list, this value 
        /// detects the change needed. Dont use it much though, it would lead to instability.
        /// </summary>
        public int TruckNeedsAdjustment;

        /// <summary>
        /// Whether trucks can be dispatched to locations, not yet assigned to equipment to balance trucks between 
        /// locations.
        /// </summary>
        public bool AllowUnlimitedTrucksPerLocation = true;

        /// <summary>
        /// How many trucks to send to unassigned locations to balance trucks between 
        /// locations.
        /// </summary>
        public int MaximumTrucksToAssign = 10;

        /// <summary>
        /// Instantly switch trucks, no matter what they carry, 
        /// eg. Drop Full Load for a truck whose current target is "Go2 Empty (9)".
        /// </summary>
        public bool AllowInstantTruckSwitching = true;

        /// <summary>
        /// If all trucks fulfil the underlying truck behaviour for location that 
        /// is also changed, then use time delay before switching trucks, measured in seconds.
        /// If some trucks don't fulfil the above condition, then they are switched just with the eqp_changetime.
        /// </summary>
        public int TimeToSwitchTrucksInSeconds = 10;
    }
}
