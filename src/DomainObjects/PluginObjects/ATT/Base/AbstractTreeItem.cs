using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Xml.Schema;
using BaseInterfaces;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ATT.Base
{
    /// <summary>
    /// TreeItem class for DOM serialization
    /// </summary>
    public abstract class AbstractTreeItem : DomainObjectBase, IAbstractTreeItem
    {
        private int _refKey;
        private IDomainObject _referencedItem;

        public event EventHandler ChildItemsChanged;

        /// <summary>
        /// Both limit dictionaries start empty, so until a subclass fills them every AddChild or
        /// AddParent call throws NotSupportedException.
        /// </summary>
        protected AbstractTreeItem(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            SupportedChildItems = new Dictionary<string, uint>();
            SupportedParentItems = new Dictionary<string, uint>();
        }

        #region Properties
        /// <summary>
        /// Is current item selected
        /// </summary>
        public bool IsSelected { get; set; }

        private bool _isExpanded;
        /// <summary>
        /// IS current item expanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// Item type (only type name).
        /// </summary>
        public Type Type { get; set; }

        /// <summary>
        /// Item element name in the application.
        /// </summary>
        public string ElementName
        {
            get { return GetElementName(); }
        }

        /// <summary>
        /// Item reference key.
        /// </summary>
        public int RefKey
        {
            get { return _refKey; }
            set
            {
                // The old attribute is removed before the new value is written so the element
                // keeps a single paramRefKey attribute.
                RemoveAttribute("paramRefKey");
                _refKey = value;
                SetAttribute("paramRefKey", value.ToString());
            }
        }

        /// <summary>
        /// Set referenced item to this item.
        /// </summary>
        /// <param name="referencedItem">Referenced item.</param>
        public void SetReferencedItem(IDomainObject referencedItem)
        {
            ReferencedItem = referencedItem;
        }

        /// <summary>
        /// Check is current item compatible with referenced item
        /// </summary>
        /// <param name="item">Item to check compatibility</param>
        /// <returns>True or false</returns>
        public bool IsCompatible(IDomainObjectBase item)
        {
            bool res = false;

            // Only tree items of the two known kinds accept a reference; any other item is never
            // compatible.
            if (this is IIarTreeItemType)
            {
                res = (item is IImageAcquisitionRecipeType);
            }
            else if (this is IImageProcessingToolTreeItemType)
            {
                res = (item is IImageProcessingToolType);
            }

            return res;
        }

        /// <summary>
        /// Referenced item - IAR or ImageProcessingTool (IP-Tool, FP-Tool).
        /// </summary>
        public IDomainObject ReferencedItem
        {
            get { return _referencedItem; }
            set
            {
                _referencedItem = value;

                // The reference is also pushed into the typed property of the matching interface;
                // an object of the wrong kind arrives there as null after the "as" cast.
                if (this is IIarTreeItemType)
                {
                    (this as IIarTreeItemType).ImageAcquisitionRecipe = _referencedItem as IImageAcquisitionRecipeType;
                }

                if (this is IImageProcessingToolTreeItemType)
                {
                    (this as IImageProcessingToolTreeItemType).ImageProcessingTool = _referencedItem as IImageProcessingToolType;
                }
            }
        }

        /// <summary>
        /// Supported parent items type names.
        /// Dictionary<type name, count of this type items>
        /// </summary>
        public Dictionary<string, uint> SupportedParentItems { get; protected set; }
        /// <summary>
        /// Supported child items type names.
        /// Dictionary<type name, count of this type items>
        /// </summary>        
        public Dictionary<string, uint> SupportedChildItems { get; protected set; }
        /// <summary>
        /// Parent items.
        /// </summary>
        public virtual ObservableCollection<IAbstractTreeItem> ParentItems { get; set; }
        /// <summary>
        /// Child items.
        /// </summary>
        public virtual ISerializableObservableCollection<IImageProcessingToolTreeItemType> ChildItems
        {
            get
            {
                // Backed by the "tooltreeitem" parameter; the "as" cast yields null if the stored
                // value is not this collection type.
                return _params["tooltreeitem"] as SerializableObservableCollection<IImageProcessingToolTreeItemType>;
            }
            set
            {
                _params["tooltreeitem"] = value;
            }
        }

        /// <summary>
        /// Current item children items count.
        /// </summary>
        public int VisualChildrenCount
        {
            get
            {
                var items = GetVisualChildItems();
                // Counting enumerates the whole subtree on every read, so the cost grows with the
                // size of the tree.
                return items != null ? items.Count() : 0;
            }
        }

        /// <summary>
        /// Current item parent items count.
        /// </summary>
        public int VisualParentsCount
        {
            get
            {
                var items = GetVisualParentItems();
                return items != null ? items.Count() : 0;
            }
        }

        #endregion

        #region Abstract & Virtual Methods
        /// <summary>
        /// Check is current item compatible with selected child or parent item
        /// </summary>
        /// <param name="abstractTreeItem">Check item</param>
        /// <param name="isParent">Selected type of item: TRUE if check is parent item, FALSE if check is child item.</param>
        /// <returns>True or false</returns>
        public virtual bool CheckIsCompatible(IAbstractTreeItem abstractTreeItem, bool isParent)
        {
            // A null type name, or a type missing from the relevant dictionary, is treated as
            // incompatible rather than as an error.
            if (abstractTreeItem.Type.Name != null)
            {
                if (!isParent)
                {
                    if (!SupportedChildItems.ContainsKey(abstractTreeItem.Type.Name))
                        return false;
                }
                else
                {
                    if (!SupportedParentItems.ContainsKey(abstractTreeItem.Type.Name))
                        return false;
                }
            }
            else
                return false;

            // A type that is listed but has a count of 0 has used up its slots, so it counts as
            // incompatible even though the key is present.
            if (!isParent && SupportedChildItems[abstractTreeItem.Type.Name] > 0)
                return true;

            if (isParent && SupportedParentItems[abstractTreeItem.Type.Name] > 0)
                return true;

            return false;
        }
        #endregion

        /// <summary>
        /// Add child item to this item.
        /// </summary>
        /// <param name="childItem">Child item.</param>
        /// <param name="addAsParent">Should parent item be added to child.</param>        
        public virtual void AddChild(IImageProcessingToolTreeItemType childItem, bool addAsParent = true)
        {
            if (childItem.Type.Name != null)
            {
                if (!SupportedChildItems.ContainsKey(childItem.Type.Name))
                {
                    throw new NotSupportedException("Child item type is not supported by the current item.");
                }
                if (SupportedChildItems[childItem.Type.Name] == 0)
                {
                    throw new NotSupportedException("Not supported children items count.");
                }
            }
            else
            {
                throw new StrongTypingException("Can't get type full name.");
            }

            // Count--
            SupportedChildItems[childItem.Type.Name]--;

            ChildItems.Add(childItem);
            // The child is also registered in the schema-backed XML element, under this type's XSD
            // name and the child's element name.
            ExtendedXmlElement.GetAttributes(_baseSchema, GetXsdTypeName(),
                        childItem.ElementName, childItem);

            // Passing false stops AddParent from calling back into AddChild; the Contains check
            // keeps the parent from being listed twice.
            if (addAsParent && !childItem.ParentItems.Contains(this))
            {
                childItem.AddParent(this, false);
            }
        }

        /// <summary>
        /// Add parent item to current item.
        /// </summary>
        /// <param name="parentItem">Parent item</param>
        /// <param name="addAsChild">Add current item to child list in parent item</param>
        public virtual void AddParent(IAbstractTreeItem parentItem, bool addAsChild = true)
        {
            if (parentItem.Type.Name == null)
                throw new StrongTypingException("Can't get type full name.");

            if (!SupportedParentItems.ContainsKey(parentItem.Type.Name))
                throw new NotSupportedException("Parent item type is not supported by current item.");
            if (SupportedParentItems[parentItem.Type.Name] == 0)
                throw new NotSupportedException("Not supported parent items count.");

            SupportedParentItems[parentItem.Type.Name]--;
            ParentItems.Add(parentItem);

            // Mirrors AddChild: the false flag stops the two methods from calling each other
            // again, and ParentItems must already be assigned because this method never creates
            // it.
            if (addAsChild && !parentItem.ChildItems.Contains(this as IImageProcessingToolTreeItemType))
            {
                parentItem.AddChild((this as IImageProcessingToolTreeItemType), false);
            }
        }

        /// <summary>
        /// Remove specific child item.
        /// </summary>
        /// <param name="childItem">Child item.</param>
        /// <param name="removeFromParents">Should current item be removed from child items</param>
        public virtual void RemoveChild(IAbstractTreeItem childItem, bool removeFromParents = true)
        {
            List<IImageProcessingToolTreeItemType> childs = ChildItems.ToList();

            if (childItem.Type.Name == null)
                throw new StrongTypingException("Can't get type full name.");

            // The limit is given back before removal, so if the lookup below throws, the counter
            // has already been raised for a child that stays in the list.
            SupportedChildItems[childItem.Type.Name]++;
            // Locates the stored child by RefKey rather than by reference, so a different instance
            // with the same key still matches; Single throws if no child, or more than one, has
            // that key.
            ChildItems.Remove(childs.Single(i => i.RefKey == childItem.RefKey));

            if (removeFromParents && childItem.ParentItems.Contains(this))
            {
                // This passes true, so RemoveParentItem checks the parent's ChildItems again; the
                // child is already gone from the list at this point, which is what ends the
                // back-and-forth.
                childItem.RemoveParentItem(this, true);
            }
        }

        /// <summary>
        /// Remove specific parent item.
        /// </summary>
        /// <param name="parentItem">Parent item.</param>
        /// <param name="removeFromChildren">Should currnet item be remove from parent's childs.</param>
        public virtual void RemoveParentItem(IAbstractTreeItem parentItem, bool removeFromChildren = true)
        {
            if (ParentItems == null)
                return;

            // Unlike the other methods this does not check for a null type name, and the counter
            // goes up even when parentItem was not in ParentItems.
            SupportedParentItems[parentItem.Type.Name]++;
            ParentItems.Remove(parentItem);

            if (removeFromChildren && parentItem.ChildItems.Contains(this as IImageProcessingToolTreeItemType))
            {
                parentItem.RemoveChild(this, true);
            }
        }

        /// <summary>
        /// Get enumerable parents of visual current item.
        /// </summary>
        /// <returns>Enumerable parenst items.</returns>
        public IEnumerable<IAbstractTreeItem> GetVisualParentItems()
        {
            return GetVisualParentItems(this);
        }

        /// <summary>
        /// Get enumerable parents of current item.
        /// </summary>
        /// <param name="currentItem">Current item.</param>
        /// <returns>Enumerable parenst items.</returns>
        public static IEnumerable<IAbstractTreeItem> GetVisualParentItems(IAbstractTreeItem currentItem)
        {
            if (currentItem.ParentItems != null)
            {
                foreach (var childItem in currentItem.ParentItems)
                {
                    foreach (var parentItem in GetVisualParentItems(childItem))
                    {
                        yield return parentItem;
                    }
                    yield return childItem;
                }
            }
        }

        /// <summary>
        /// Get enumerable children of visual current item.
        /// </summary>
        /// <returns>Enumerable children items.</returns>
        public IEnumerable<IAbstractTreeItem> GetVisualChildItems()
        {
            return GetVisualChildItems(this);
        }

        /// <summary>
        /// Get enumerable children of visual current item.
        /// </summary>
        /// <param name="currentItem">Current item.</param>
        /// <returns>Enumerable children items.</returns>
        public static IEnumerable<IAbstractTreeItem> GetVisualChildItems(IAbstractTreeItem currentItem)
        {
            if (currentItem.ChildItems != null)
            {
                foreach (var childItem in currentItem.ChildItems)
                {
                    foreach (var parentItem in GetVisualChildItems(childItem))
                    {
                        yield return parentItem;
                    }
                    yield return childItem;
                }
            }
        }

        protected void RaiseChildItemsChanged()
        {
            if (ChildItemsChanged != null)
            {
                ChildItemsChanged(this, EventArgs.Empty);
            }
        }
    }
}
