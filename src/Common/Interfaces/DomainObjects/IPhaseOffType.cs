/*
 * Exposes context slots for channels, fieldbuses and inputs that callers assign, next to the input
 * events and internal trigger that the phase-off element owns itself.
 */
using System.Collections.ObjectModel;
using Common.Helpers;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Reading-phase-off settings and events.
    /// </summary>
    public interface IPhaseOffType : IParamountChild
    {
        IChannelType ChannelsContext { get; set; }
        IFieldbusType FieldbusesContext { get; set; }
        ISerializableObservableCollection<IInputEvtType> InputEvents { get; }
        ObservableCollection<IInputType> InputsContext { get; set; }
        IPhaseOffInternalTriggerType InternalTrigger { get; }
        /// <summary>
        /// Declared alongside the inherited AddEvent and RemoveEvent members.
        /// </summary>
        void ClearEvents();
    }
}
