namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Statistic whose visibility can change.
    /// </summary>
    public interface IVariableVisibilityItem
    {
    }
}
