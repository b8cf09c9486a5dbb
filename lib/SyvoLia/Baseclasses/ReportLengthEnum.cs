/*
 * Report time spans from one day to one year, shortest first.
 */
namespace SyvoLia.Baseclasses {
    public enum ReportLengthEnum {
        OneDay, OneWeek, OneMonth, ThreeMonth, OneYear
    }
}
