/*
 * Declares a fieldbus channel numbered through IKeyItem, with read-only remote input and remote
 * output collections. Its context properties carry the channels, fieldbuses, general settings,
 * inputs and result analyses it can refer to.
 */
using System.Collections.ObjectModel;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Fieldbus channel (EtherNet/IP, Modbus, PROFINET IO, HMS) of a task.
    /// </summary>
    public interface IFieldbus : IKeyItem, IDomainObject
    {
        IChannelType ChannelsContext { get; set; }
        IFieldbusType FieldbusesContext { get; set; }
        IGeneralOpModeSettingsType GeneralSettings { get; set; }
        ObservableCollection<IInputType> InputsContext { get; set; }
        int ParamId { get; }
        /// <summary>
        /// The types are crossed: remote inputs hold IOutputType items, while remote outputs hold
        /// IInputType items.
        /// </summary>
        ISerializableObservableCollection<IOutputType> RemoteInputs { get; }
        ISerializableObservableCollection<IInputType> RemoteOutputs { get; }
        ObservableCollection<IResultAnalysisType> ResultAnalysisContext { get; set; }
        object SelectedItem { get; set; }
    }
}
