namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Diagnostic field of the job model.
    /// </summary>
    public interface IDiagnosticFieldType
    {
    }
}
