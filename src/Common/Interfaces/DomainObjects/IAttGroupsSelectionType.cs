using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Selection of acquisition groups by input and channel events.
    /// </summary>
    public interface IAttGroupsSelectionType
    {
        ISerializableObservableCollection<IChannelEvtType> ChannelEvents { get; set; }
        ISerializableObservableCollection<IInputLevelType> InputEvents { get; set; }
    }
}
