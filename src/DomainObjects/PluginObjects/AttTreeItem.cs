/*
 * Wraps one schema-backed XML tree node that points at another domain object and mirrors that
 * object's ParamId into its paramRefKey attribute. Setting ReferencedItem moves the change
 * subscription, so that Key changes on the referenced item come back out as this node's own Key
 * change. Child nodes sit in the collection stored under the element name, and added nodes go down
 * the first-child path.
 */
using BaseInterfaces;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Schema;
using Common.Interfaces.DomainObjects;
using Common.Helpers;
using DomainObjects.Base;
using Common.Interfaces.Job;
using Common.Interfaces.Job.Base;

namespace DomainObjects.PluginObjects
{
    // Represents an entry in the treeView from IMAgueAcquistion
    public class AttTreeItem : DomainObjectBase, IAttTreeItemType, IAttTreeItemContainer, IReferencable
    {
        /// <summary>
        /// Serves as both the default element name and the _params key of the child collection.
        /// </summary>
        const string ELEMENT_NAME = "atttreeitem";
        private int _refKey;
        private IDomainObject _referencedItem;

        public AttTreeItem(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        { }

        public AttTreeItem(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        { }

        public ISerializableObservableCollection<IAttTreeItemType> AttTreeItems
        {
            get
            {
                // Yields null if the stored entry is not a SerializableObservableCollection of
                // IAttTreeItemType, because the cast uses as.
                return _params[ELEMENT_NAME] as SerializableObservableCollection<IAttTreeItemType>;
            }
        }

        public IDomainObject ReferencedItem
        {
            get { return _referencedItem; }
            set 
            { 
                // Detaching from the old item first stops its later Key changes from being relayed
                // by this node.
                if(_referencedItem != null)
                    _referencedItem.PropertyChanged -= ReferencedItemPropertyChanged;
                _referencedItem = value; 
                
                if(_referencedItem != null)
                    _referencedItem.PropertyChanged += ReferencedItemPropertyChanged;

                // Only IParamId items refresh RefKey; for any other item, or null, the previous
                // RefKey and attribute stay. Example: ParamId 7 gives paramRefKey "7".
                if (_referencedItem is IParamId)
                    RefKey = (_referencedItem as IParamId).ParamId;

                RaisePropertyChanged("ReferencedItem");
            }
        }

        public int RefKey
        {
            get
            {
                return _refKey;
            }
            set
            {
                _refKey = value;
                this.SetAttribute("paramRefKey", value.ToString());
            }
        }

        public string ItemName
        {
            // Requires ReferencedItem to be an IImageAcquisitionRecipeType; otherwise the cast
            // yields null and the member access throws.
            get { return ((ReferencedItem as IImageAcquisitionRecipeType).ItemName); }
        }

        //IKeyItem implementation
        public int Key
        {
            // Key only exists for an IImageAcquisitionRecipe.
            get { return ((IKeyItem)(ReferencedItem as IImageAcquisitionRecipeType)).Key; }
        } 

        public void SetReferencedItem(IDomainObject referencedItem)
        {
            // Unlike the setter, this only stores and subscribes: RefKey is left as it is and no
            // ReferencedItem change is raised.
            _referencedItem = referencedItem;
            if (_referencedItem != null)
                _referencedItem.PropertyChanged += ReferencedItemPropertyChanged;
        }

        // Add to the first Attribute tree item
        public void AddAttTreeItem(IAttTreeItemType attTreeItem)
        {
            // Adding A, B and C to an empty node gives a chain: A becomes the child, B becomes A's
            // child, and C becomes B's child.
            if (!AttTreeItems.Any())
                AttTreeItems.Add(attTreeItem);
            else
                AttTreeItems.First().AddAttTreeItem(attTreeItem);
        }

        // Propagate events through the object hierarchy up the tree
        private void ReferencedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Key is relayed; all other property names are ignored.
            switch (e.PropertyName)
            {
                case "Key":
                    RaisePropertyChanged("Key");
                    break;
            }
        }

        public bool IsCompatible(IDomainObjectBase item)
        {
            return (item is IImageAcquisitionRecipeBase);
        }
        #region XmlSchema ids
        protected override string GetXsdTypeName() { return "attTreeItemType"; }
        protected override string GetElementName() { return ELEMENT_NAME; }
        #endregion
    }
}
