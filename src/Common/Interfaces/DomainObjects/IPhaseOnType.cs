/*
 * Has the same caller-set context slots as the phase-off element, but no input events or internal
 * trigger of its own; events come only through the inherited IParamountChild members.
 */
using System.Collections.ObjectModel;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Reading-phase-on settings and events.
    /// </summary>
    public interface IPhaseOnType : IParamountChild
    {
        IChannelType ChannelsContext { get; set; }
        IFieldbusType FieldbusesContext { get; set; }
        ObservableCollection<IInputType> InputsContext { get; set; }
        void ClearEvents();
    }
}
