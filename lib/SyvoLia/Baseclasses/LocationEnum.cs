/*
 * Finer location kinds than LocationTypeEnum, including two loading bays, backfill sites and
 * master and slave roles, numbered from zero in declaration order; the names after Conveyor's
 * new kinds are other names for kinds above.
 */
namespace SyvoLia.Baseclasses {
    public enum LocationEnum {
        Development, Recipient, HP,
        WorkShop, TTP, BTP, LoadingBay1, LoadingBay2,
        Tent, BackfillRecipient, CementStation,
        BackfillPlant, ProductionEasy, ProductionAdvanced,
        ProcessLocation, SpecialPass, MeetingLocation,
        Master, Slave, Silo,
		Conveyor,
		PreparationPlant_Top, PreparationPlant_Bottom, BatteryStation,
		Workshop = WorkShop, TopTransfer = TTP, Chute = BTP, LoadingBay = LoadingBay1,
		ProductionPlan = ProductionAdvanced, MeetingPoint = MeetingLocation,
    }
}
