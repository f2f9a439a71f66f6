using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result tree of a result analysis.
    /// </summary>
    public interface IResultTreeType
    {
        ISerializableObservableCollection<IResultTreeItemType> ResultTreeItems { get; }
    }
}
