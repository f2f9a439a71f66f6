namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Diagnostic entry of the job model.
    /// </summary>
    public interface IDiagnosticEntryType
    {
    }
}
