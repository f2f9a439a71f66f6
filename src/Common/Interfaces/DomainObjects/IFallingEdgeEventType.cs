/*
 * Groups the events that switch an output off by source: analysis events, channel events, input
 * events and an internal trigger. IsTimeoutChecked is the only settable member.
 */
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Events that switch an output off.
    /// </summary>
    public interface IFallingEdgeEventType
    {
        ISerializableObservableCollection<IAnalysisEvtReferenceType> AnalysisEvents { get; }
        ISerializableObservableCollection<IChannelEvtType> ChannelEvents { get; }
        ISerializableObservableCollection<IInputEvtType> InputEvents { get; }
        IOutputFallingEdgeInternalTriggerType InternalTrigger { get; }
        bool IsTimeoutChecked { get; set; }
    }
}
