namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Diagnostic message field element of the job model.
    /// </summary>
    public interface IDiagnosticMessageFieldElementType
    {
    }
}
