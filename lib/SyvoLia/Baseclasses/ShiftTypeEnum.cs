/*
 * Shift schedule kinds, with None as the zero default.
 */
namespace SyvoLia.Baseclasses {
    public enum ShiftTypeEnum {
        None, Normal, Easy, Rolling, 
    }
}
