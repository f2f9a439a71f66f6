/*
 * Holds three serializable observable lists, of analysis-event references, channel events and
 * input events, with an internal trigger alongside them.
 */
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Events that switch an output on.
    /// </summary>
    public interface IRisingEdgeEventType
    {
        ISerializableObservableCollection<IAnalysisEvtReferenceType> AnalysisEvents { get; }
        ISerializableObservableCollection<IChannelEvtType> ChannelEvents { get; }
        ISerializableObservableCollection<IInputEvtType> InputEvents { get; }
        IOutputRisingEdgeInternalTriggerType InternalTrigger { get; }
    }
}
