/*
 * Events that can fire a dependency; only ObjectDone is defined.
 */
namespace SyvoLia.Baseclasses {
    public enum TriggerOnEnum { 
        ObjectDone,
    }
}
