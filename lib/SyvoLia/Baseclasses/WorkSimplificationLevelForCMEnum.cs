/*
 * Levels named for CM work simplification: None at zero, then TruckSizeAccurate and FullLength.
 */
namespace SyvoLia.Baseclasses {
    public enum WorkSimplificationLevelForCMEnum {
        None = 0,
        TruckSizeAccurate,
        FullLength
    }
}
