namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Aggregate statistic entry of the job model.
    /// </summary>
    public interface IAggregateStatisticEntryType
    {
    }
}
