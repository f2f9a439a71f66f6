/*
 * Holds one output format condition item, chosen by element name, and maps it to and from XML. An
 * element name selects the item's interface type through ItemTypeDictionary2 and the document's
 * CreateElement. The item's concrete class selects its element name and XPath through
 * _itemTypeDictionary, so both tables must name the same elements. Parsing finds the first known
 * child element, sets ElementName so that a matching item is created, and then parses the child
 * into that item; serialization writes the item under a child element named after its class. Each
 * item class here returns one fixed element name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ToolsOutputFormatConditions
{
    /// <summary>
    /// Output format conditions
    /// </summary>
    [KnownType(typeof (OutputFormatConditionsVericodeDecoderType))]
    [KnownType(typeof (OutputFormatConditionsPostalCodesDecoderType))]
    [KnownType(typeof (OutputFormatConditions1DDecoderType))]
    [KnownType(typeof (OutputFormatConditions2DDecoderType))]
    [KnownType(typeof (OutputFormatConditionsFilterType))]
    [DataContract]
    public class OutputFormatConditions : DomainObjectBase, IOutputFormatConditionsType
    {
        /// <summary>
        /// Stays null until it is set or parsed, even though the constructor already creates a 1D
        /// decoder item. The first non-null name assigned therefore always calls CreateNewItem.
        /// </summary>
        private string _elementName;
        private IToolOutputFormatCondition _item;
        /// <summary>
        /// Maps each concrete item class to its child element name, which is used for the item's
        /// XPath and for the element written during serialization.
        /// </summary>
        private static Dictionary<Type, string> _itemTypeDictionary = new Dictionary<Type, string>()
            {
                {typeof(OutputFormatConditions1DDecoderType), "outputformatconditions1ddecoder"},
                {typeof (OutputFormatConditions2DDecoderType), "outputformatconditions2ddecoder"},
                {typeof (OutputFormatConditionsFilterType), "outputformatconditionsfilter"},
                {typeof (OutputFormatConditionsPostalCodesDecoderType), "outputformatconditionspostalcodesdecoder"},
                {typeof (OutputFormatConditionsVericodeDecoderType), "outputformatconditionsvericodedecoder"},
            };
        /// <summary>
        /// Maps each child element name to the interface type passed to the document's
        /// CreateElement; PreParse also looks for these names.
        /// </summary>
        public static readonly Dictionary<string,Type> ItemTypeDictionary2 =  new Dictionary<string, Type>()
            {
                {"outputformatconditions1ddecoder",typeof(IOutputFormatCondition1DDecoderType)},
                {"outputformatconditions2ddecoder",typeof(IOutputFormatCondition2DDecoderType)},
                {"outputformatconditionspostalcodesdecoder",typeof(IOutputFormatConditionPostalCodesDecoderType)},
                {"outputformatconditionsvericodedecoder",typeof(IOutputFormatConditionVericodeDecoderType)},
                {"outputformatconditionsfilter",typeof(IOutputFormatConditionFilterType)}
            };
        public object Item
        {
            get { return _item; }
            set
            {
                // The old item is unsubscribed and detached from this element's child nodes before
                // the new one is attached, so this setter keeps at most one item child. _params is
                // cleared on every assignment, including an assignment of null.
                if (_item != null)
                {
                    RemoveSubscription(_item);
                    if (Item != null && ChildNodes.OfType<XmlElement>().Contains(Item))
                    {
                        RemoveChild(_item as XmlNode);
                    }
                }
                _params.Clear();
                // A non-null value that does not implement IToolOutputFormatCondition throws
                // InvalidCastException here, after the old item has already been removed.
                _item = (IToolOutputFormatCondition) value;
                if (_item != null)
                {

                    // The new item becomes a child node, gets its XPath under this element and is
                    // subscribed to; assigning null leaves no item attached.
                    AppendChild(_item as XmlNode);
                    SetItemsXpath();
                    AddSubscription(_item);

                }
            }
        }

        #region construction and disposal

        public OutputFormatConditions(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            // Starts with a 1D decoder item, so Item is non-null right after construction.
            Item=new OutputFormatConditions1DDecoderType(doc, schema);
        }
        #endregion

        #region properties
        public string ElementName
        {
            get { return _elementName; }
            set
            {
                // Assigning the current name does nothing; assigning null only records null and
                // keeps the existing item.
                if (_elementName == value)
                {
                    return;
                }
                _elementName = value;
                if (value != null)//Create a new item type.
                {
                    CreateNewItem();
                }
                RaisePropertyChanged("ElementName");
            }
        }
        public void SetItemsXpath()
        {
            // Only item classes listed in _itemTypeDictionary get an XPath; with this element at
            // X, a 1D decoder item gets X/outputformatconditions1ddecoder.
            if (_itemTypeDictionary.Keys.Contains(Item.GetType()))
            {
                (Item as DomainObjectBase).XPath = string.Format("{0}/{1}", XPath, _itemTypeDictionary[Item.GetType()]);
            }
        }
        #endregion
        private void CreateNewItem()
        {
            // ElementName must be a key of ItemTypeDictionary2, or the lookup throws
            // KeyNotFoundException; the created element replaces Item through its setter.
            Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(ElementName ,ItemTypeDictionary2[ElementName]);

        }
        #region custom attribute parsing
        protected override bool PreParse(XmlElement element)
        {
            var keys = ItemTypeDictionary2.Keys.ToList();
            // Takes the first child whose name is a known item name and ignores the other
            // children. With no match, the item from construction or an earlier assignment stays
            // in place.
            var newChildNode = element.ChildNodes.Cast<XmlNode>().AsQueryable().FirstOrDefault(s => keys.Contains(s.Name));
            if (newChildNode!=null)
            {
                // Setting the name first creates a fresh item when the name differs from the
                // current one, so the child's content is parsed into that item.
                ElementName = newChildNode.Name;
                Parse(newChildNode as XmlElement, (IDomainObject)Item);

            }
            return false;
        }
        #endregion

        #region custom attribute serialization
        protected override string GetXsdTypeName()
        {
            return "outputFormatConditionsType";
        }
        protected override string GetElementName()
        {
            return typeof (OutputFormatConditions).Name.ToLower();
        }

        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            SerializeOutputFormatConditionItem(xmlDoc,element);
            return false;
        }

        private void SerializeOutputFormatConditionItem(XmlDocument xmlDoc, XmlElement outputFormatConditionsElement)
        {
            // The element name comes from the item's concrete class, so Item must be non-null and
            // its class must be listed in _itemTypeDictionary, or this line throws.
            var formatConditionItem = xmlDoc.CreateElement(_itemTypeDictionary[Item.GetType()]);
            Serialize(xmlDoc, formatConditionItem, Item as IToolOutputFormatCondition);
            outputFormatConditionsElement.AppendChild(formatConditionItem);
        }
        #endregion
        public bool EndUserModifiable { get; set; }
    }


    [DataContract]
    public class OutputFormatConditions1DDecoderType : DomainObjectBase, IOutputFormatCondition1DDecoderType
    {
        #region construction and disposal

        public OutputFormatConditions1DDecoderType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            // Caches the four boolean params that _params holds once the base constructor returns.
            // The direct casts throw if a value is of another type, and each property then refers
            // to the same Param object that _params holds.
            StartStopCharactersTX = (Param<bool>)this._params["startstopcharacterstx"];
            CharactersTX = (Param<bool>)this._params["characterstx"];
            CheckDigitStatus = (Param<bool>)this._params["checkdigitstatus"];
            CheckDigitTransmission = (Param<bool>)this._params["checkdigittransmission"];

        }

        public OutputFormatConditions1DDecoderType(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME, doc, schema)
        {

        }
        #endregion
        /// <summary>
        /// Must match the name used for this class in both dictionaries of OutputFormatConditions.
        /// </summary>
        private const string ELEMENT_NAME = "outputformatconditions1ddecoder";

        #region custom element parsing

        protected override string GetXsdTypeName()
        {
            return "outputFormatConditions1DDecoderType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
        #endregion

        #region properties
        [DataMember]
        public Param<bool> StartStopCharactersTX { get; set; }

        [DataMember]
        public Param<bool> CharactersTX { get; set; }

        [DataMember]
        public Param<bool> CheckDigitTransmission { get; set; }

        [DataMember]
        public Param<bool> CheckDigitStatus { get; set; }
        #endregion
    }


    /// <summary>
    /// 2-D decoder specific output format condition
    /// </summary>
    [DataContract]
    public class OutputFormatConditions2DDecoderType : DomainObjectBase, IOutputFormatCondition2DDecoderType
    {
        /// <summary>
        /// Matches this class's entries in both dictionaries, which the XPath and the serialized
        /// element name rely on.
        /// </summary>
        private const string ELEMENT_NAME = "outputformatconditions2ddecoder";
        #region construction and disposal
        public OutputFormatConditions2DDecoderType(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }
        public OutputFormatConditions2DDecoderType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {

        }
        #endregion

        #region custom attribute parsing

        protected override string GetXsdTypeName()
        {
            return "outputFormatConditions2DDecoderType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
        #endregion
    }


    /// <summary>
    /// Filter specific output format condition
    /// </summary>
    [DataContract]
    public class OutputFormatConditionsFilterType : DomainObjectBase, IOutputFormatConditionFilterType
    {
        /// <summary>
        /// Must equal the filter entries in both dictionaries of OutputFormatConditions, so parsing
        /// creates this type and serialization writes the same name.
        /// </summary>
        private const string ELEMENT_NAME = "outputformatconditionsfilter";
        #region construction and disposal
        public OutputFormatConditionsFilterType(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        public OutputFormatConditionsFilterType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }
        #endregion

        #region custom attribute parsing

        protected override string GetXsdTypeName()
        {
            return "outputFormatConditionsFilterType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
        #endregion
    }


    /// <summary>
    /// PostalCodes decoder output format condition
    /// </summary>
    [DataContract]
    public class OutputFormatConditionsPostalCodesDecoderType : DomainObjectBase, IOutputFormatConditionPostalCodesDecoderType
    {
        /// <summary>
        /// Must equal the postal codes entries in both dictionaries of OutputFormatConditions, so a
        /// parsed element and a serialized element carry the same name.
        /// </summary>
        private const string ELEMENT_NAME = "outputformatconditionspostalcodesdecoder";

        #region construction and disposal
        public OutputFormatConditionsPostalCodesDecoderType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {

        }
        public OutputFormatConditionsPostalCodesDecoderType(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }
        #endregion

        #region custom attribute parsing

        protected override string GetXsdTypeName()
        {
            return "outputFormatConditionsPostalCodesDecoderType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
        #endregion
    }
}
