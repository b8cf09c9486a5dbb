using System.Collections.Generic;

namespace SyvoLia.Core
{
    /// <summary> Implemented by objects in the .NET simulator that require a 3D representation </summary>
	public interface I3DObject
	{
		List<SimEvent> GetUpdateEvents();
	}
}
