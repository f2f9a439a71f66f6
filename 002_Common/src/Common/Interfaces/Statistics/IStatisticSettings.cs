namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Statistic settings of the job model.
    /// </summary>
    public interface IStatisticSettings
    {
    }
}
