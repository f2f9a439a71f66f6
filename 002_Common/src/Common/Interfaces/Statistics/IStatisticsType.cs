namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Statistics of the job model.
    /// </summary>
    public interface IStatisticsType
    {
    }
}
