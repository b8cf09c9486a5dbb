/*
 * Enumerations shared across the core: flow direction, work category, and kinds of global data,
 * where All is the first, zero value.
 */
namespace SyvoLia.Core
{
	public enum DirectionEnum
	{
		In,
		Out,
		InOut,
		FromBottomToTop,
		FromTopToBottom
	}

	public enum CategoryEnum
	{
		None,
		Development,
		Production,
		Summary
	}

	public enum GlobalsDataEnum
	{
		All,
		Vehicles,
		ActivityCycles,
		UserDefinedActivities,
		FaceProfiles,
		RockProperties,
		RockSubProperties,
		ShiftSchedules,
		ShiftExceptions,
		Materials,
		OperatorCosts,
		DrillPatterns,
		Minerals,
		LightVehicleDisturbances,
		Attributes,
		ActivityPrecheckConfigurations
	}
}
