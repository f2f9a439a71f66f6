/*
 * Declares a keyed image destination with output channel references. References are added through
 * an untyped child and removed with an optional notify flag that defaults to true.
 */
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Destination of saved images.
    /// </summary>
    public interface IImagesDestinationType : IKeyItem
    {
        IChannelType ChannelsContext { get; set; }
        ISerializableObservableCollection<IOutputChannelReferenceType> OutputChannelReferences { get; }
        bool AddChannelReference(object child);
        void RemoveChannelReference(object child, bool notify = true);
    }
}
