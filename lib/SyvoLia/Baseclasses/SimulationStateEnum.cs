/*
 * Simulation lifecycle states, starting from NotInitialized at zero.
 */
namespace SyvoLia.Baseclasses {
    public enum SimulationStateEnum {
        NotInitialized, Stopped, Ready, Running, Paused
    }
}
