/*
 * Travel direction along a path: start to end, end to start, or either.
 */
namespace SyvoLia.Baseclasses {
    public enum DirectionEnum {
        Start2End,
        End2Start,
        Any,
    }
}
