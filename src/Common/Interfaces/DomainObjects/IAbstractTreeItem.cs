/*
 * Node of the abstract task tree: it lists its child tool items and its parent items, exposes the
 * Type it stands for, and raises events when its children change or it is to be deleted.
 */
using System;
using System.Collections.ObjectModel;
using Common.Helpers;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Node of the abstract task tree: parents, children and the referenced domain object.
    /// </summary>
    public interface IAbstractTreeItem : IDomainObject, IReferencable
    {
        ISerializableObservableCollection<IImageProcessingToolTreeItemType> ChildItems { get; }
        ObservableCollection<IAbstractTreeItem> ParentItems { get; }
        Type Type { get; }
        event EventHandler ChildItemsChanged;
        event EventHandler DeleteObject;
        void AddChild(IImageProcessingToolTreeItemType childItem, bool addAsParent = true);
        /// <summary>
        /// isParent tells in which role the given item is checked against this node.
        /// </summary>
        bool CheckIsCompatible(IAbstractTreeItem abstractTreeItem, bool isParent);
        void RemoveChild(IAbstractTreeItem childItem, bool removeFromParents = true);
        void RemoveParentItem(IAbstractTreeItem parentItem, bool removeFromChildren = true);
    }
}
