/*
 * Describes the acquisition trigger: caller-set channel, fieldbus and input contexts, its own
 * channel, input, multi-delay and periodic event lists, and flags for external, delayed or
 * periodic triggering.
 */
using System.Collections.ObjectModel;
using Common.Helpers;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Acquisition trigger of the operating mode.
    /// </summary>
    public interface ITriggerType : IDomainObject, IParamountChild
    {
        ISerializableObservableCollection<IChannelEvtType> ChannelEvents { get; }
        IChannelType ChannelsContext { get; set; }
        bool Delay { get; set; }
        bool External { get; set; }
        IFieldbusType FieldbusesContext { get; set; }
        ISerializableObservableCollection<IInputEvtType> InputEvents { get; }
        ObservableCollection<IInputType> InputsContext { get; set; }
        bool IsEnabled { get; }
        /// <summary>
        /// Write-only: no getter is declared, so the state cannot be read through this interface.
        /// </summary>
        bool IsInnerDelayChecked { set; }
        bool IsNewTriggerHndSchema { get; }
        ObservableCollection<IMultiDelayEvtType> MultiDelayEvents { get; }
        bool Periodic { get; set; }
        ObservableCollection<IPeriodicEvtType> PeriodicEvents { get; }
        void RefreshContexts();
    }
}
