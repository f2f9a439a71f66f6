using Common.Interfaces.Job;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field with the id of a tool of an expression.
    /// </summary>
    public interface IExpressionIdToolFieldType : IDomainObject, IFieldTypeItem
    {
        ILabel ReferencedLabel { get; set; }
    }
}
