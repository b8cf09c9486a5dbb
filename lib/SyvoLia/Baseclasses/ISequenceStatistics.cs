/*
 * Gives a sequence statistic plus a flag saying whether one exists.
 */
namespace SyvoLia.Baseclasses {
    public interface ISequenceStatistics {
        SequenceStatistic StatisticsSequence { get; }
        bool DoesSequenceStatisticExist { get; }
    }
}
