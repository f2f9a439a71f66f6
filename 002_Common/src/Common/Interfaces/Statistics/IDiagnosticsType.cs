namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Diagnostics of the job model.
    /// </summary>
    public interface IDiagnosticsType
    {
    }
}
