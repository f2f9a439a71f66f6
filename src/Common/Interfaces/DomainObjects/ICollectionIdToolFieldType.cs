using Common.Interfaces.Job;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field with the id of a tool of a result collection.
    /// </summary>
    public interface ICollectionIdToolFieldType : IFieldTypeItem, IReferencable
    {
    }
}
