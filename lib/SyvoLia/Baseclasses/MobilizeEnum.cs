/*
 * Mobilization stages; Aborted is -2 and None is -1, so Prepare starts at zero.
 */
namespace SyvoLia.Baseclasses {
    public enum MobilizeEnum {
        Aborted = -2,
        None = -1, Prepare, DrillsiteMobilization, Demobilization, FullDemobilization
    }
}
