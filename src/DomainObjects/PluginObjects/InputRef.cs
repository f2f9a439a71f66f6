/*
 * Represents an inputref XML element that points to an input. RefKey mirrors its value into the
 * paramRefKey attribute, which the XPath lookup in GlobalJobRules matches against. ReferencedItem
 * holds the resolved object, IsCompatible accepts only IInputType items, and the other members are
 * auto-properties or fixed values.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using Common.Interfaces.DomainObjects;
using Common.Helpers;
using System.Windows;
using BaseInterfaces;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects
{
    public class InputRef : DomainObjectBase, IInputRefType
    {
        #region Constructors

        /// <summary>
        /// Creates an inputRef container object with the given type.
        /// </summary>
        /// <param name="name">type for the xml</param>
        /// <param name="schema">Object schema</param>
        public InputRef(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Creates an inputRef object
        /// </summary>
        /// <param name="schema">Object schema</param>
        public InputRef(IExtendedXmlDocument doc, XmlSchema schema)
            : base("inputref", doc, schema)
        {
        }
        #endregion
        
        #region Properties
        
        /// <summary>
        /// The setter removes and then rewrites paramRefKey, so the element keeps one attribute
        /// with the latest value; for example, RefKey = 12 gives paramRefKey="12". The getter
        /// returns only the field, which stays 0 until the setter runs.
        /// </summary>
        public int RefKey
        {
            set
            {
                RemoveAttribute("paramRefKey");
                _refKey = value;
                SetAttribute("paramRefKey", value.ToString());
            }

            get
            {
                return _refKey;
            }
        }

        #endregion

        #region Methods

        protected override string GetXsdTypeName()
        {
            return "inputRefType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion

        #region IAbstractTool Members

        public IDomainObject ReferencedItem
        {
            get;
            set;
        }

        /// <summary>
        /// Only items implementing IInputType are accepted; any other item, or null, gives false.
        /// </summary>
        public bool IsCompatible(IDomainObjectBase item)
        {
            return (item is IInputType);
        }

        /// <summary>
        /// Stores the item as given; IsCompatible is not consulted here.
        /// </summary>
        public void SetReferencedItem(IDomainObject referencedItem)
        {
            ReferencedItem = referencedItem;
        }

        /// <summary>
        /// Key is an independent auto-property, not tied to RefKey or the paramRefKey attribute.
        /// </summary>
        public int Key
        {
            get;
            set;
        }

        public string ItemName
        {
            get
            {
                // ItemName is always the empty string.
                return "";
            }
        }

        public string EventName
        {
            get;
            set;
        }

        #endregion

        #region Data

        private const string ELEMENT_NAME = "inputref";

        private int _refKey;

        #endregion
    }
}
