/*
 * Top-level states of simulated objects, covering work, meal breaks, shift ends, breakdowns,
 * maintenance, repair and various waits; None is the zero default.
 */
namespace SyvoLia.Baseclasses {
    public enum ObjectStateEnum {
        None,
        Idle,
        MealBreak,
        OffShift,
        Work,
        VehicleSpecific,
        Broken,
        PreventiveMaintenance,
        BoulderHandling,
        WaitingResource,
        NotAvailable,
        EarlyMealBreak,
        EarlyShiftEnd,
        WaitingForRepair,
        ActivitySwitch,
        WaitingAtFace,
    }
}
