/*
 * Material kinds with fixed values: Ore 0, Waste 1, BackFill 2, and None -1.
 */
namespace SyvoLia.Baseclasses {
    public enum RockTypeEnum {
        None = -1,
        Ore = 0,
        Waste = 1,
        BackFill = 2,
    }
}
