namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Statistic entry of the job model.
    /// </summary>
    public interface IStatisticEntryType
    {
    }
}
