namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Statistics and diagnostics settings.
    /// </summary>
    public interface IStatisticsDiagnosticsType
    {
    }
}
