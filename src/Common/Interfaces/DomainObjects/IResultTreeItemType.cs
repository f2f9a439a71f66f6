using Common.Helpers;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Item of the result tree.
    /// </summary>
    public interface IResultTreeItemType : IReferencable
    {
        ISerializableObservableCollection<IResultTreeItemType> ResultTreeItems { get; }
    }
}
