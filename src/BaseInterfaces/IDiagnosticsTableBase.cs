namespace BaseInterfaces
{
    /// <summary>
    /// Diagnostics table, as parsed from the device's diagnostics stream.
    /// </summary>
    public interface IDiagnosticsTableBase
    {
    }
}
