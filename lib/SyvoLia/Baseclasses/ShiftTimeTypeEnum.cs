/*
 * Points and periods within a shift, with Start as the zero default.
 */
namespace SyvoLia.Baseclasses {
    public enum ShiftTimeTypeEnum {
        Start,
        MealBreak,
        ShiftEnd,
        Blank,
        EarlyMealBreak,
        EarlyShiftEnd,
        FreePeriod,
    }
}
