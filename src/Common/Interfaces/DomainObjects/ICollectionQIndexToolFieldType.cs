using Common.Interfaces.Job;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field with the quality index of a tool of a result collection.
    /// </summary>
    public interface ICollectionQIndexToolFieldType : IFieldTypeItem
    {
    }
}
