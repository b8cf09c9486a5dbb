/*
 * Contract for starting and stopping a controller that drives 3D updates at a set interval.
 */
namespace SyvoLia.Core
{
    public interface I3DController
    {
        bool Start();
        bool Stop(bool abort);
        void Set3DEngineUpdates(double interval, bool enabled);
        double Current3DUpdateInterval { get; }
        bool GraphicUpdateEnabled { get; }
		bool Set3DEngine(I3DEngine engine);
    }
}
