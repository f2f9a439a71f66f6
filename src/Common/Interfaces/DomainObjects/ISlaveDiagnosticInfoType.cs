namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Diagnostic information of a slave device.
    /// </summary>
    public interface ISlaveDiagnosticInfoType
    {
    }
}
