namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Diagnostic information of a diagnostic entry.
    /// </summary>
    public interface IDiagnosticInfoType
    {
    }
}
