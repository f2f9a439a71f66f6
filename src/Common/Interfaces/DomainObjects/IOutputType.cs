/*
 * Declares an output of a task with rising-edge and falling-edge event sets and caller-set context
 * properties. It raises events when an event is added or removed, or when a rising-edge item is
 * unchecked.
 */
using System.Collections.ObjectModel;
using BaseInterfaces;
using Common.Enums;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output of a task and the events that switch it.
    /// </summary>
    public interface IOutputType : IDomainObject, IHardwareDependentElement
    {
        IChannelType ChannelsContext { get; set; }
        IFallingEdgeEventType FallingEdgeEvents { get; }
        IFieldbusType FieldbusContext { get; set; }
        IGeneralOpModeSettingsType GeneralSettings { get; set; }
        ObservableCollection<IInputType> InputsContext { get; set; }
        bool IsInnerOutput { get; set; }
        int Key { get; set; }
        ObservableCollection<IResultAnalysisType> ResultAnalysisContext { get; set; }
        IRisingEdgeEventType RisingEdgeEvents { get; }
        event EventEventHandler EventAdded;
        event EventEventHandler EventRemoved;
        event ReRisingEdgeEventsSetItemUnchecked ReRisingUnchecked;
        /// <summary>
        /// A single add call takes an isRising flag and an untyped child. Removal has separate
        /// rising and falling methods, and only the rising one returns a bool.
        /// </summary>
        bool AddEvent(object child, bool isRising);
        void RemoveFallingEvent(object child);
        bool RemoveRisingEvent(object child);
        void SetVisibilityState(VisibilityState visibilityState);
    }
}
