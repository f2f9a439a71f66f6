using Common.Interfaces.Job;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field with the id of a tool of an expression.
    /// </summary>
    public interface IExpressionIdToolFieldType : IDomainObject, IFieldTypeItem, IReferencable
    {
        ILabel ReferencedLabel { get; set; }
    }
}
