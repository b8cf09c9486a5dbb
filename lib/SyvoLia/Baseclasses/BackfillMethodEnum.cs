/*
 * Ways to backfill mined space; None is the zero default.
 */
namespace SyvoLia.Baseclasses {
    public enum BackfillMethodEnum {
        None,
        Waste,
        PasteFill
    }
}
