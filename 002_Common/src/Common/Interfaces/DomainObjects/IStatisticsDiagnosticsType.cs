namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Statistics diagnostics of the job model.
    /// </summary>
    public interface IStatisticsDiagnosticsType
    {
    }
}
