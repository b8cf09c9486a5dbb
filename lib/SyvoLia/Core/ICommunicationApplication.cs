/*
 * Contract for listing and opening data configurations and running a simulation with a completion
 * callback.
 */
using System.Collections.Generic;

namespace SyvoLia.Core
{
	public interface ICommunicationApplication
	{
		List<DataConfiguration> GetConfigurations();
		bool OpenData(DataConfiguration conf, out string error);
		bool RunSimulation(string AddonPackage, System.DateTime start, System.DateTime end, SimulationFinishedDelegate callback, out string error);
	}
}
