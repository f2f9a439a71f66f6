namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Kind of field of a diagnostic message.
    /// </summary>
    public interface IDiagnosticMessageFieldElementType : IMessageFieldElementType
    {
    }
}
