/*
 * Feature choices for activities; an unset value is Bolting, the first member.
 */
namespace SyvoLia.Baseclasses {
    public enum ActivityFeaturesEnum {
        Bolting, DrillingAndBolting, All, Wiring, None
    }
}
