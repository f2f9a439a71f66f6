namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Slave diagnostic info of the job model.
    /// </summary>
    public interface ISlaveDiagnosticInfoType
    {
    }
}
