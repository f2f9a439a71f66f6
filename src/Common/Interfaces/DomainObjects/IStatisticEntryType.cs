namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Statistic entry of the statistics table.
    /// </summary>
    public interface IStatisticEntryType
    {
        int Key { get; }
    }
}
