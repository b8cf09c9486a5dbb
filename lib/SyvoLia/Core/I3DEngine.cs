using System.Collections.Generic;

namespace SyvoLia.Core
{
    public interface I3DEngine
    {
		/// <summary> Method. Triggered by the 3D Controller indictating when to update the 3D scene </summary>
		void UpdateGraphics(List<SimEvent> events);
    }
}
