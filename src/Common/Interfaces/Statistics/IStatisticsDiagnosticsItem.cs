namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Marks the statistics and diagnostics elements.
    /// </summary>
    public interface IStatisticsDiagnosticsItem
    {
    }
}
