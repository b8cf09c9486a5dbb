namespace SyvoLia.Core
{
	public enum SimulationFinishStateEnum
	{
		OK,
		Error
	}
}
