namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field with diagnostic data.
    /// </summary>
    public interface IDiagnosticFieldType
    {
    }
}
