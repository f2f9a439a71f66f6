namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Diagnostic settings of the job model.
    /// </summary>
    public interface IDiagnosticSettings
    {
    }
}
