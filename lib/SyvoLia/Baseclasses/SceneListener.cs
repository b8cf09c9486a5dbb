/*
 * Receives SceneEvent notifications through its single Notify method.
 */
namespace SyvoLia.Baseclasses {
    public interface SceneListener {
        void Notify(SceneEvent action);
    }
}
