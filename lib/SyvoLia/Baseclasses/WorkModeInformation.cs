/*
 * Pairs a work mode number with the plugin that supplied it; IsFromPlugin is true only when
 * PluginID is not Guid.Empty.
 */
using System;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// Description of WorkModeInformation.
	/// </summary>
	[Serializable()]
	public struct WorkModeInformation
	{
		public int WorkMode;
		public Guid PluginID;
		
		public WorkModeInformation(Guid pluginID, int workMode)
		{
			WorkMode = workMode;
			PluginID = pluginID;
		}
		
		public bool IsFromPlugin
		{
			get { return !PluginID.Equals(Guid.Empty); }
		}
		
	}
}
