using BaseInterfaces;
using Common.Interfaces.DomainObjects;

namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Statistic shown in the monitor charts.
    /// </summary>
    public interface IStatisticSettings
    {
        IStatisticEntryType Item { get; set; }
        IStatistic Statistic { get; }
    }
}
