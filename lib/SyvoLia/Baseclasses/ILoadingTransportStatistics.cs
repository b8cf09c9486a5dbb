/*
 * Exposes loading-and-transport statistics together with their LTStatisticSettings.
 */
namespace SyvoLia.Baseclasses {
    public interface ILoadingTransportStatistics {
        LTStatisticSettings LTSettings { get; }
        LTStatistic LTStatistic { get; }
    }
}
