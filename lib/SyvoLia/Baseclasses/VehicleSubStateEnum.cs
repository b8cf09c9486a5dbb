/*
 * Detail states for vehicles, such as traffic, travel, waiting or a full destination.
 */
namespace SyvoLia.Baseclasses {
    public enum VehicleSubStateEnum {
        None,
        Traffic,
        Waittime,
        Travel,
        WaitEquipment,
        DestFull,
		AutonomousWorkOutsideShift
    }
}
