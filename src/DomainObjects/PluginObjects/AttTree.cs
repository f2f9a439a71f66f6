/*
 * Keeps the items of an "atttree" element as a nested chain and also exposes them flattened,
 * depth-first, as AttTreeItemsSet. New items are appended below the deepest first child, so each
 * level holds a single item as long as items arrive only through AddAttTreeItem. MoveAttTreeItem
 * relinks the chain by positions in the flattened list, then rebuilds that list and raises
 * AttTreeItemsSet. The lazy getter and RefreshAttItemsSet share the _attTreeItemsSet field, which
 * MoveAttTreeItem clears to force a rebuild.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects
{
    public class AttTree : DomainObjectBase, IAttTreeType
    {
        private const string ELEMENT_NAME = "atttree";

        /// <summary>
        /// Flattened cache of the tree; while null, the getter rebuilds it from AttTreeItems.
        /// </summary>
        private ObservableCollection<IAttTreeItemType> _attTreeItemsSet;

        public AttTree(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        public AttTree(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        {
        }

        public ISerializableObservableCollection<IAttTreeItemType> AttTreeItems
        {
            // The nested items live in the shared parameter table under "atttreeitem"; this
            // collection is the outermost level of the chain.
            get { return _params["atttreeitem"] as SerializableObservableCollection<IAttTreeItemType>; }
        }

        public ObservableCollection<IAttTreeItemType> AttTreeItemsSet
        {
            get
            {
                if (_attTreeItemsSet == null)
                {
                    RefreshAttItemsSet();
                }
                return _attTreeItemsSet;
            }
            set
            {
                // Setting null makes the next read rebuild the list; RefreshAttItemsSet also goes
                // through this setter, so every rebuild raises the notification.
                _attTreeItemsSet = value;
                RaisePropertyChanged("AttTreeItemsSet");
            }
        }

        protected override string GetXsdTypeName()
        {
            return "attTreeType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        public void AddAttTreeItem(IAttTreeItemType attTreeItem)
        {
            // The helper has already rebuilt the flattened list, so this notification follows a
            // list that is up to date.
            AddAttTreeItemToCollection(AttTreeItems, attTreeItem);
            RaisePropertyChanged("AttTreeItemsSet");
        }

        private void AddAttTreeItemToCollection(ISerializableObservableCollection<IAttTreeItemType> attTreeItemTypes, IAttTreeItemType attTreeItem)
        {
            // Descends through the first child of each level until an empty collection is found,
            // so the new item becomes the last link: adding C to A→B gives A→B→C.
            // RefreshAttItemsSet runs once per level as the recursion unwinds.
            if (attTreeItemTypes.Any())
            {
                AddAttTreeItemToCollection(attTreeItemTypes.First().AttTreeItems, attTreeItem);
            }
            else
            {
                attTreeItemTypes.Add(attTreeItem);
            }
            RefreshAttItemsSet();
        }

        public void MoveAttTreeItem(IAttTreeItemType attTreeItem, int newPosition)
        {
            // value for the case when we want to change position in the "AttTreeItemSet" observable collection after operation with entire collection is forced previously
            AttTreeItemsSet = null; 
            // Reading right after clearing rebuilds the flattened list from the tree as it is now,
            // so the indices below match it.
            var countOfAttTreeItems = AttTreeItemsSet.Count();
            if (countOfAttTreeItems <= newPosition)
            {
                // Can't move behind the count of existing items
                return;
            }
            // An item not in the tree gives -1; no item then contains it, the lookup yields null
            // and the method returns without changes.
            var currentIndex = AttTreeItemsSet.IndexOf(attTreeItem);
            IAttTreeItemContainer parentContainerAttTreeItem = null;
            if (currentIndex == 0)
            {
                parentContainerAttTreeItem = this;
            }
            else
            {
                parentContainerAttTreeItem =
                    AttTreeItemsSet.FirstOrDefault(s => s.AttTreeItems.Contains(attTreeItem));
            }

            IAttTreeItemContainer newParentContainerAttTreeItem = null;
            if (newPosition == 0)
            {
                newParentContainerAttTreeItem = this;
            }
            else
            {
                // Moving down, the item goes under the one now at newPosition, which shifts up
                // once the item leaves; moving up, it goes under the item before newPosition.
                // Example: in A→B→C→D, moving B from 1 to 2 picks C and ends as A→C→B→D.
                newParentContainerAttTreeItem = currentIndex < newPosition ? AttTreeItemsSet[newPosition] : AttTreeItemsSet[newPosition - 1];
            }
            
            if (parentContainerAttTreeItem == null || newParentContainerAttTreeItem == null)
            {
                //No parent adressed
                return;
            }

            if (parentContainerAttTreeItem.AttTreeItems.Any())
            {
                // Detaches the moved item; with one child per level the parent's first child is
                // the moved item itself.
                parentContainerAttTreeItem.AttTreeItems.Remove(parentContainerAttTreeItem.AttTreeItems.First());
            }

            // Hands the moved item's own child to the old parent, closing the gap it leaves.
            if (attTreeItem.AttTreeItems.Any())
            {
                var innerItem = attTreeItem.AttTreeItems.First();
                attTreeItem.AttTreeItems.Remove(innerItem);
                parentContainerAttTreeItem.AttTreeItems.Add(innerItem);
            }

            // Takes the new parent's current child and hangs it under the moved item, so the item
            // is spliced in between them.
            if (newParentContainerAttTreeItem.AttTreeItems.Any())
            {
                var innerItem = newParentContainerAttTreeItem.AttTreeItems.First();
                newParentContainerAttTreeItem.AttTreeItems.Remove(innerItem);
                attTreeItem.AttTreeItems.Add(innerItem);
            }

            newParentContainerAttTreeItem.AttTreeItems.Add(attTreeItem);
            RefreshAttItemsSet();
            RaisePropertyChanged("AttTreeItemsSet");
        }

        private void RefreshAttItemsSet()
        {
            // Goes through the setter, so the notification is raised before the items are added.
            AttTreeItemsSet = new ObservableCollection<IAttTreeItemType>();
            foreach (IAttTreeItemType attTreeItemType in AttTreeItems)
            {
                GetAttTreeItems(attTreeItemType);
            }
        }

        /// <summary>
        /// Pre-order recursion: the item first, then each child with all its descendants.
        /// </summary>
        private void GetAttTreeItems(IAttTreeItemType attTreeItem)
        {
            AttTreeItemsSet.Add(attTreeItem);
            foreach (IAttTreeItemType attTreeItemType in attTreeItem.AttTreeItems)
            {
                GetAttTreeItems(attTreeItemType);
            }
        }
    }
}
