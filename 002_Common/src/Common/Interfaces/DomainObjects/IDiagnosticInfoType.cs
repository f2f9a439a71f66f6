namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Diagnostic info of the job model.
    /// </summary>
    public interface IDiagnosticInfoType
    {
    }
}
