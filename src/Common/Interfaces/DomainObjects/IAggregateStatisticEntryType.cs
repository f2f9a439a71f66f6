namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Statistic entry aggregated over the cluster.
    /// </summary>
    public interface IAggregateStatisticEntryType
    {
    }
}
