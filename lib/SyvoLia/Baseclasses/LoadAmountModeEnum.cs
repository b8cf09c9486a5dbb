/*
 * Policies on whether partial loads are allowed; AllowHalfLoads is the zero default.
 */
namespace SyvoLia.Baseclasses {
    public enum LoadAmountModeEnum {
        AllowHalfLoads, OnlyFullLoads, AlwaysAllowHalfLoads
    }
}
