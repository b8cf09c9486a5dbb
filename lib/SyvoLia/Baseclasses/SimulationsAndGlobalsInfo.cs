/*
 * Collects which globals to export and which simulations to save, and reports whether that
 * selection asks for nothing.
 */
using System.Collections.Generic;
using SyvoLia.Core;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Description of SimulationsAndGlobalsInfo.
	/// </summary>
	public class SimulationsAndGlobalsInfo
	{
		public List<GlobalsDataEnum> SelectedGlobalsToExport = new List<GlobalsDataEnum>(5);
		
		public SimulationToSaveEnum SimulationToSave;
		
		public List<int> SelectedSimulations;
		
		public SimulationsAndGlobalsInfo()
		{
		}

		public enum SimulationToSaveEnum
		{
			None,
			Current,
			Selected
		}
		
		public bool IsEmpty
		{
			get
			{
				// Selected with a non-null but empty list counts as not empty, and so does Current
				// with no globals chosen.
				return ((SimulationToSave == SimulationToSaveEnum.None)
				        || (SimulationToSave == SimulationToSaveEnum.Selected && SelectedSimulations == null))
				    && (SelectedGlobalsToExport.Count == 0);
			}
		}
	}
}
