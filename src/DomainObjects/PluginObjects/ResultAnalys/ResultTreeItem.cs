/*
 * Represents one node of a result tree as a schema-backed domain object whose XML element is
 * resultTreeItem. RefKey mirrors an integer into the paramRefKey attribute, and ResultTreeItems
 * exposes the nested items stored in _params under the element name. SetReferencedItem attaches an
 * in-memory result element, and IsCompatible accepts an element only when it implements
 * IResultElementType.
 */
using System.Xml;
using System.Xml.Schema;
using BaseInterfaces;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class ResultTreeItem : DomainObjectBase, IResultTreeItemType
    {
        #region Private Fields

        private const string ELEMENT_NAME = "resultTreeItem";
        /// <summary>
        /// Holds the last value assigned through RefKey; the getter returns this field, not the
        /// paramRefKey attribute.
        /// </summary>
        private int _refKey;

        #endregion

        #region Construction and Initialization

        public ResultTreeItem(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        public ResultTreeItem(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        #endregion

        #region Public Properties

        public int RefKey
        {
            get { return _refKey; }
            set
            {
                // The attribute is removed before it is written again as the decimal string, so
                // assigning 42 leaves paramRefKey="42" on the element.
                RemoveAttribute("paramRefKey");
                _refKey = value;
                SetAttribute("paramRefKey",value.ToString());
                RaisePropertyChanged("RefKey");
            }
        }

        public IDomainObject ReferencedItem { get;  set; }

        public ISerializableObservableCollection<IResultTreeItemType> ResultTreeItems
        {
            get
            {
                // With no nested items stored, each read returns a new empty collection that is
                // not put into _params, so items added to it are not kept.
                if (!(_params.ContainsKey(ELEMENT_NAME)))
                {
                    return new SerializableObservableCollection<IResultTreeItemType>();
                }

                return (SerializableObservableCollection<IResultTreeItemType>)_params[ELEMENT_NAME];
            }
        }

        #endregion

        #region Protected methods

        protected override string GetXsdTypeName()
        {
            return "resultTreeItemType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        protected override bool ValidateInputXml(XmlElement element)
        {
            // Accepts the element under its own name or under resulttree, so the root of a result
            // tree parses into this same class; a null element is rejected.
            if (element == null || (element.LocalName != GetElementName() && element.LocalName != "resulttree"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Defined the Result Element that can referenced with ResultTreeItem
        /// </summary>
        /// <param name="item">Result element</param>
        /// <returns>true if item is compatible with ResultTreeItem</returns>
        public bool IsCompatible(IDomainObjectBase item)
        {
            return item is IResultElementType;
        }

        /// <summary>
        /// Set the referenced element in the tree structure
        /// </summary>
        /// <param name="referencedItem">Result element</param>
        public void SetReferencedItem(IDomainObject referencedItem)
        {
            ReferencedItem = referencedItem;
        }

        #endregion
    }
}
