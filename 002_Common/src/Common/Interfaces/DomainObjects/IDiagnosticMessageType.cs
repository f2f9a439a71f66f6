namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Diagnostic message of the job model.
    /// </summary>
    public interface IDiagnosticMessageType
    {
    }
}
