namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Field of a pass-through message.
    /// </summary>
    public interface IPassThroughMessageFieldType : IMessageField
    {
        IMessageFieldElementType FieldType { get; }
        int Number { get; set; }
        int ToolNumber { get; set; }
    }
}
