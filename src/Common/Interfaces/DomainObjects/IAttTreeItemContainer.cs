using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Holds the task-tree items below it.
    /// </summary>
    public interface IAttTreeItemContainer
    {
        ISerializableObservableCollection<IAttTreeItemType> AttTreeItems { get; }
    }
}
