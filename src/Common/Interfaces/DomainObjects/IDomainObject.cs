using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Node of the job model: keyed parameters, change notification, copy and comparison.
    /// </summary>
    public interface IDomainObject : IDomainObjectBase
    {
        bool HasNodesWithShortcut { get; }
        IDomainObject CopyItem();
        bool EqualsDomainObject(IDomainObject other);
    }
}
