/*
 * Filter values with fixed numbers: All 0, Section 1, Object 2.
 */
namespace SyvoLia.Baseclasses {
    public enum TypeEnum {
        All = 0, Section = 1, Object = 2
    }
}
