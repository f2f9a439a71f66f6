using System.Collections.ObjectModel;
using Common.Helpers;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Acquisition groups of the task tree and the events that select them.
    /// </summary>
    public interface IAttGroupsType : IParamountChild, IKeyItem
    {
        IChannelType ChannelsContext { get; set; }
        IFieldbusType FieldbusesContext { get; set; }
        ISerializableObservableCollection<IInputLevelType> InputEvents { get; }
        ISerializableObservableCollection<IInputType> InputsContext { get; set; }
        ObservableCollection<IAttTreeItemType> TreeItemsList { get; }
        void RemoveAttTreeItem(IAttTreeItemType attTreeItemType);
    }
}
