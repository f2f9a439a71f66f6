using Common.Interfaces.Job;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field with the quality index of a tool of an expression.
    /// </summary>
    public interface IExpressionQIndexToolFieldType : IDomainObject, IFieldTypeItem
    {
        ILabel ReferencedLabel { get; set; }
    }
}
