using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Item of the result tree.
    /// </summary>
    public interface IResultTreeItemType
    {
        int RefKey { get; }
        ISerializableObservableCollection<IResultTreeItemType> ResultTreeItems { get; }
    }
}
