using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Kind of a message field: the element it holds.
    /// </summary>
    public interface IMessageFieldElementType : IChoiceItem
    {
        string FieldTypeElementName { get; set; }
    }
}
