namespace DomainObjects.PluginObjects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using Base;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using DomainObjects.PluginObjects.OutputDataformat;

    /// <summary>
    /// The Diagnostic message filed element type
    /// </summary>
    public class DiagnosticMessageFieldElement : DomainObjectBase, IDiagnosticMessageFieldElementType
    {
        /// <summary>
        /// The element name
        /// </summary>
        private new const string ELEMENT_NAME = "fieldtype";

        /// <summary>
        /// Element name of the current choice, one of the keys of the type dictionaries.
        /// </summary>
        private string _fieldTypeElementName;
        private object _fieldTypeItem;

        /// <summary>
        /// Maps the child element name to the concrete class, used to find the name for an assigned
        /// item.
        /// </summary>
        public readonly Dictionary<string, Type> _itemTypeDictionary = new Dictionary<string, Type>
        {
            {"customfieldtype", typeof (CustomFieldType)},
            {"diagnosticfieldtype", typeof (DiagnosticFieldType)}
        };

        /// <summary>
        /// Maps the same names to interfaces, passed to the document when creating a new item
        /// element.
        /// </summary>
        public readonly Dictionary<string, Type> _itemTypeDictionary2 = new Dictionary<string, Type>
        {
            {"customfieldtype", typeof (ICustomFieldType)},
            {"diagnosticfieldtype", typeof (IDiagnosticFieldType)}
        };

        /// <summary>
        /// Maps the element name to a resource key for display; throws for a name not listed.
        /// </summary>
        public readonly Dictionary<string, string> ItemNameDictionary = new Dictionary<string, string>
        {
            {"customfieldtype", "JobConfiguration.FieldEditableControl.Custom"},
            {"diagnosticfieldtype", "JobConfiguration.FieldEditableControl.Diagnostic"}
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosticMessageFieldElement"/> class.
        /// </summary>
        /// <param name="name">The name of the Domain Object.</param>
        /// <param name="doc">The owner document DOM-object where the parameter is.</param>
        /// <param name="schema">The XML schema of the xml document with which the parameter is.</param>
        public DiagnosticMessageFieldElement(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagnosticMessageFieldElement"/> class.
        /// </summary>
        /// <param name="doc">The owner document DOM-object where the parameter is.</param>
        /// <param name="schema">The XML schema of the xml document with which the parameter is.</param>
        public DiagnosticMessageFieldElement(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        /// <summary>
        /// Gets or sets the item of field.
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        public object Item
        {
            get
            {
                return _fieldTypeItem;
            }

            set
            {
                // Assigning an item of the same concrete type is ignored, so the existing item and
                // its XML child are kept.
                if (_fieldTypeItem != null && value != null && _fieldTypeItem.GetType() == value.GetType())
                {
                    return;
                }

                // The old item's subscription is removed and its node detached before the new one
                // is appended, so only one choice child exists.
                RemoveSubscription(_fieldTypeItem);
                if (Item != null && ChildNodes.OfType<XmlElement>().Contains(Item))
                {
                    RemoveChild(Item as XmlElement);
                }

                _fieldTypeItem = value;
                if (_fieldTypeItem != null)
                {
                    // The XPath must be set before appending so the new item reports the right
                    // path.
                    _fieldTypeElementName = ItemTypeDictionary.First(s => s.Value == _fieldTypeItem.GetType()).Key;
                    SetItemsXpath();
                    AppendChild(Item as XmlElement);
                }

                // Keeps the element name in step with the item type; the name setter then finds a
                // matching item and does not recreate it.
                if (_fieldTypeItem != null && FieldTypeElementName != ItemTypeDictionary.First(s => s.Value == _fieldTypeItem.GetType()).Key)
                {
                    FieldTypeElementName =
                        ItemTypeDictionary.First(s => s.Value == _fieldTypeItem.GetType()).Key;
                }

                AddSubscription(_fieldTypeItem);
            }
        }

        /// <summary>
        /// Gets or sets the name of the field type element.
        /// </summary>
        /// <value>
        /// The name of the field type element.
        /// </value>
        public string FieldTypeElementName
        {
            get
            {
                return _fieldTypeElementName;
            }

            set
            {
                _fieldTypeElementName = value;
                // A new item is created only when none exists or its type differs from the one the
                // name maps to; an unknown name throws.
                if (Item == null || Item.GetType() != ItemTypeDictionary2[_fieldTypeElementName])
                {
                    Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(_fieldTypeElementName, _itemTypeDictionary2[_fieldTypeElementName]);
                }
            }
        }

        /// <summary>
        /// Gets the type of the item dictionary.
        /// </summary>
        /// <value>
        /// The type of the item dictionary.
        /// </value>
        public Dictionary<string, Type> ItemTypeDictionary
        {
            get
            {
                return _itemTypeDictionary;
            }
        }

        /// <summary>
        /// Gets the type of the item dictionary2.
        /// </summary>
        /// <value>
        /// The type of the item dictionary2.
        /// </value>
        public Dictionary<string, Type> ItemTypeDictionary2
        {
            get
            {
                return _itemTypeDictionary2;
            }
        }

        /// <summary>
        /// Gets the name of the field type item.
        /// </summary>
        /// <value>
        /// The name of the field type item.
        /// </value>
        public string FieldTypeItemName
        {
            get
            {
                return ItemNameDictionary[FieldTypeElementName];
            }
        }

        /// <summary>
        /// Sets the items xpath.
        /// </summary>
        public void SetItemsXpath()
        {
            // The item's path is this element's path plus the choice name, e.g.
            // ".../fieldtype/customfieldtype".
            if (Item != null)
            {
                (Item as DomainObjectBase).XPath = string.Format("{0}/{1}", XPath, FieldTypeElementName);
            }
        }

        /// <summary>
        /// Pre-processing of data recorded in the parameters.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>
        ///   <c>True</c> if the data has been processed, <c>false</c> if the data will be processed after the method.
        /// </returns>
        protected override bool PreParse(XmlElement element)
        {
            List<string> itemsList = ItemTypeDictionary.Keys.ToList();

            // The first non-whitespace child is taken as the choice; an element with no such child
            // throws.
            XmlNode childNode = element.ChildNodes.Cast<XmlNode>().AsQueryable().First(s => s.NodeType != XmlNodeType.Whitespace);
            if (itemsList.Contains(childNode.Name))
            {
                // Setting the name first already creates an item; the next line replaces it with a
                // fresh one that is then parsed.
                FieldTypeElementName = childNode.Name;
                var childElement = element.GetElementsByTagName(childNode.Name).Item(0) as XmlElement;

                Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(childNode.Name, _itemTypeDictionary2[childNode.Name]);
                Parse(childElement, (IDomainObject)Item);
            }

            // Returning false lets the base class continue parsing the remaining parameters.
            return false;
        }

        /// <summary>
        /// Prepare the DO for serialization.
        /// </summary>
        /// <param name="xmlDoc">The owner document of the element.</param>
        /// <param name="element">The element.</param>
        /// <returns>
        ///   <c>True</c> if the element has been serialized, <c>false</c> if data will be serialized in the calling method.
        /// </returns>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            // The item is written under an element named after the current choice, so reading it
            // back picks the same type.
            var serializeElement = xmlDoc.CreateElement(FieldTypeElementName);
            Serialize(xmlDoc, serializeElement, (DomainObjectBase)Item);
            element.AppendChild(serializeElement);

            // False lets the base class serialize the other parameters after this one.
            return false;
        }

        /// <summary>
        /// Gets the name of the XSD type.
        /// </summary>
        /// <returns>The XSD type name.</returns>
        protected override string GetXsdTypeName()
        {
            return "diagnosticMessageFieldElementType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>The element name.</returns>
        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
    }
}
