namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Diagnostic shown in the monitor charts.
    /// </summary>
    public interface IDiagnosticSettings
    {
    }
}
