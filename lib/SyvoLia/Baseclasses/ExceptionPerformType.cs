/*
 * Two modes named for decreasing weekdays or counting hours; the first is the default.
 */
namespace SyvoLia.Baseclasses {
    public enum ExceptionPerformType {
        DecreseWeekdays,
        CountHours,
    }
}
