/*
 * Location conditions, with OK as the zero default.
 */
namespace SyvoLia.Baseclasses {
    public enum LocationStateEnum {
        OK, Broken, Done, NotAvailable, Empty, Stopped
    }
}
