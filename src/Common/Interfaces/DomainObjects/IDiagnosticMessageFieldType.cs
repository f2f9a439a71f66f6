namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Field of a diagnostic message.
    /// </summary>
    public interface IDiagnosticMessageFieldType : IMessageField
    {
        IMessageFieldElementType FieldType { get; }
        int Number { get; set; }
        int ToolNumber { get; set; }
    }
}
