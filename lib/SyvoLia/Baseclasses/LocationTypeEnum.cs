/*
 * Coarse location categories; Any is zero, so an unset value means Any.
 */
namespace SyvoLia.Baseclasses {
    public enum LocationTypeEnum {
        Any, Stope, Development, Recipient, HP, WorkShop, TTP, BTP, LoadingBay, CementStation, Production, ProcessLocation, MeetingLocation,
		Conveyor,
    }
}
