namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Statistics diagnostics item of the job model.
    /// </summary>
    public interface IStatisticsDiagnosticsItem
    {
    }
}
