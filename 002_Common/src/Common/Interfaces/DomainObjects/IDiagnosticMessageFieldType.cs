namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Diagnostic message field of the job model.
    /// </summary>
    public interface IDiagnosticMessageFieldType
    {
    }
}
