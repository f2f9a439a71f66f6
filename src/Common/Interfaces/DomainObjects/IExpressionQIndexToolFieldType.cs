using Common.Interfaces.Job;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field with the quality index of a tool of an expression.
    /// </summary>
    public interface IExpressionQIndexToolFieldType : IDomainObject, IFieldTypeItem, IReferencable
    {
        ILabel ReferencedLabel { get; set; }
    }
}
