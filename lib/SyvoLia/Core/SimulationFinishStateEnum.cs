/*
 * Outcome of a simulation run, passed to SimulationFinishedDelegate callbacks.
 */
namespace SyvoLia.Core
{
	public enum SimulationFinishStateEnum
	{
		FINISHED_SUCCESSFULLY,
		FINISHED_WITH_ERROR
	}
}
