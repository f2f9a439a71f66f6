using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job;

namespace DomainObjectsInterfaces.Interfaces.Job
{
    /// <summary>
    /// Message field with a protocol index.
    /// </summary>
    public interface IProtocolIndexFieldType : IFieldTypeItem
    {
        IProtocolIndexReferenceType ProtocolIndexReference { get; }
        void ProtocolIndexSubscription();
        bool SetSourceChannelReference(object child);
    }
}
