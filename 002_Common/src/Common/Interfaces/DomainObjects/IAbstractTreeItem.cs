using System;
using System.Collections.ObjectModel;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Node of the abstract task tree: parents, children and the referenced domain object.
    /// </summary>
    public interface IAbstractTreeItem : IDomainObject
    {
        ISerializableObservableCollection<IImageProcessingToolTreeItemType> ChildItems { get; }
        ObservableCollection<IAbstractTreeItem> ParentItems { get; }
        int RefKey { get; set; }
        Type Type { get; }
        event EventHandler ChildItemsChanged;
        event EventHandler DeleteObject;
        void AddChild(IImageProcessingToolTreeItemType childItem, bool addAsParent = true);
        bool CheckIsCompatible(IAbstractTreeItem abstractTreeItem, bool isParent);
        void RemoveChild(IAbstractTreeItem childItem, bool removeFromParents = true);
        void RemoveParentItem(IAbstractTreeItem parentItem, bool removeFromChildren = true);
    }
}
