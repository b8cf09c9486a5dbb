/*
 * Kinds of work steps in the simulated mining cycle, numbered by declaration order from Drilling
 * at zero; inserting a member anywhere but the end would renumber everything after it.
 */
namespace SyvoLia.Baseclasses {
    public enum ActivityTypeEnum {
        Drilling,
        LoadingBlast,
        Blasting,
        LoadingTransport,
        Shotcreting,
        FaceCleaning,
        Scaling,
        Bolting,
        Other,
        Any,
        User,
        Cablebolting,
        FaceScaling,
        LongHoleDrilling,
        Grouting,
        Washing,
        WaterCleaning,
        Cleaning,
        Meshing,
        Backfill,
        Redrill,
        ContinuousMining,
        FaceBolting,
        FaceMeshing
    }
}
