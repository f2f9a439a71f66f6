namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Kind of a message field: the element it holds.
    /// </summary>
    public interface IMessageFieldElementType
    {
        string FieldTypeElementName { get; set; }
        object Item { get; set; }
    }
}
