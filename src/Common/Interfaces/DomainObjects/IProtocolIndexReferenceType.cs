using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Reference to a protocol index.
    /// </summary>
    public interface IProtocolIndexReferenceType
    {
        int RefKey { get; set; }
        bool IsCompatible(IDomainObjectBase item);
    }
}
