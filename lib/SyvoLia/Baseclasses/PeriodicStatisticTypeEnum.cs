/*
 * Kinds of periodic statistics: none, traffic disturbance, travel, or work.
 */
namespace SyvoLia.Baseclasses {
    public enum PeriodicStatisticTypeEnum {
        None, TrafficDisturbance, Travel, Work 
    }
}
