/*
 * Holds one of three field kinds (custom, passthrough data or passthrough address) as a child XML
 * element, and keeps the element name, the item object and the DOM child in step. The three
 * dictionaries share the same element-name keys: one maps them to concrete classes, one to the
 * interface types passed to CreateElement, and one to display strings. Setting Item derives the
 * name from the item's concrete class, and setting FieldTypeElementName builds a matching item, so
 * each setter can run the other. PreParse rebuilds the item from the first non-whitespace child,
 * and PreSerialize writes it back under its name.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job;
using DomainObjects.Base;
using DomainObjects.PluginObjects.OutputDataformat;

#endregion

namespace DomainObjects.PluginObjects.PassthroughChannels
{
    public class PassThroughMessageFieldElementType : DomainObjectBase, IPassThroughMessageFieldElementType
    {
        #region Private fields

        private const string ELEMENT_NAME = "fieldtype";

        private string _fieldTypeElementName;

        private object _fieldTypeItem;

        #endregion

        #region Definictions

        /// <summary>
        /// Maps each field element name to the concrete class Item may hold. The Item setter
        /// searches this by value, so any class assigned to Item must appear here.
        /// </summary>
        public readonly Dictionary<string, Type> _itemTypeDictionary = new Dictionary<string, Type>
                                                                           {
                                                                               {"customfieldtype", typeof(CustomFieldType)},
                                                                               {"passthroughdatafieldtype", typeof(PassthroughDataFieldType)},
                                                                               {"passthroughaddressfieldtype", typeof(PassthroughAddressFieldType)}
                                                                           };

        /// <summary>
        /// Maps the same keys to interface types, which FieldTypeElementName and PreParse pass to
        /// CreateElement to build the item.
        /// </summary>
        public readonly Dictionary<string, Type> _itemTypeDictionary2 = new Dictionary<string, Type>
                                                                            {
                                                                                {"customfieldtype", typeof(ICustomFieldType)},
                                                                                {"passthroughdatafieldtype", typeof(IPassthroughDataFieldType)},
                                                                                {"passthroughaddressfieldtype", typeof(IPassthroughAddressFieldType)}
                                                                            };

        /// <summary>
        /// Maps the same keys to the strings that FieldTypeItemName returns.
        /// </summary>
        public readonly Dictionary<string, string> ItemNameDictionary = new Dictionary<string, string>
                                                                            {
                                                                                {"customfieldtype", "JobConfiguration.FieldEditableControl.Custom"},
                                                                                {"passthroughdatafieldtype", "JobConfiguration.FieldEditableControl.PassthroughData"},
                                                                                {
                                                                                    "passthroughaddressfieldtype",
                                                                                    "JobConfiguration.FieldEditableControl.PassthroughAddress"
                                                                                }
                                                                            };

        #endregion

        #region ctor
        public PassThroughMessageFieldElementType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Uses the default element name fieldtype.
        /// </summary>
        public PassThroughMessageFieldElementType(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME, doc, schema)
        {
        }
        #endregion

        #region Others Methods and Functions

        #region Implementation of IPassThroughMessageFieldElementType
        public object Item
        {
            get { return _fieldTypeItem; }
            set
            {
                // An object of the same concrete class as the current item is ignored, so the old
                // item stays in place and the new one is never attached.
                if (_fieldTypeItem != null && value != null && _fieldTypeItem.GetType() == value.GetType())
                    return;

                // Detaches change subscriptions from the outgoing item before it is dropped.
                RemoveSubscription(_fieldTypeItem);
                // Removes the old item's XML element only when it is a direct element child of
                // this node.
                if (Item != null && ChildNodes.OfType<XmlElement>().Contains(Item))
                    RemoveChild(Item as XmlElement);

                _fieldTypeItem = value;

                if (_fieldTypeItem != null)
                {
                    // Sets the path before the element is appended, but the name used here may
                    // still be the previous one.
                    SetItemsXpath();
                    AppendChild(Item as XmlElement);
                }

                // Looks up the element name by concrete type; a null item is skipped, and a
                // type not in _itemTypeDictionary makes First throw.
                if (_fieldTypeItem != null && FieldTypeElementName != ItemTypeDictionary.First(s => s.Value == _fieldTypeItem.GetType()).Key)
                    FieldTypeElementName = ItemTypeDictionary.First(s => s.Value == _fieldTypeItem.GetType()).Key;

                // Recomputes the path after the name sync above. For example, XPath /job/fieldtype
                // with name passthroughdatafieldtype gives
                // /job/fieldtype/passthroughdatafieldtype.
                SetItemsXpath();

                // Subscribes to the new item last, after it is attached and its path is set.
                AddSubscription(_fieldTypeItem);
            }
        }

        public string FieldTypeElementName
        {
            get { return _fieldTypeElementName; }
            // Stores the name first, then builds a new item through CreateElement with the mapped
            // interface when Item is null or its runtime type differs from that interface type.
            // That assignment goes through the Item setter. A name that is not among the keys
            // throws KeyNotFoundException from the dictionary indexer.
            set
            {
                _fieldTypeElementName = value;
                if (Item == null || Item.GetType() != ItemTypeDictionary2[_fieldTypeElementName])
                    Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(_fieldTypeElementName, _itemTypeDictionary2[_fieldTypeElementName]);
            }
        }

        public Dictionary<string, Type> ItemTypeDictionary
        {
            get { return _itemTypeDictionary; }
        }

        public Dictionary<string, Type> ItemTypeDictionary2
        {
            get { return _itemTypeDictionary2; }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name outside the three keys, and ArgumentNullException
        /// while no name has been set.
        /// </summary>
        public string FieldTypeItemName
        {
            get { return ItemNameDictionary[FieldTypeElementName]; }
        }

        #endregion

        /// <summary>
        /// Builds the child path by appending the field element name to this object's XPath.
        /// Nothing is set while Item is null. If Item does not derive from DomainObjectBase, the as
        /// cast yields null and the assignment throws.
        /// </summary>
        public void SetItemsXpath()
        {
            if (Item != null)
                (Item as DomainObjectBase).XPath = string.Format("{0}/{1}", XPath, FieldTypeElementName);
        }

        #endregion

        #region Overrides of DomainObjectBase

        /// <summary>
        /// Reads the first non-whitespace child, and First throws if there is none. If its name is
        /// a known key, setting the name already creates an item; a fresh item then replaces it
        /// through CreateElement and is filled by Parse from the first element with that tag. An
        /// unknown name leaves the item untouched. Returns false in every case.
        /// </summary>
        protected override bool PreParse(XmlElement element)
        {
            var items = ItemTypeDictionary.Keys.ToList();

            XmlNode node = element.ChildNodes.Cast<XmlNode>().AsQueryable().First(s => s.NodeType != XmlNodeType.Whitespace);

            if (items.Contains(node.Name))
            {
                FieldTypeElementName = node.Name;

                var subnode = element.GetElementsByTagName(node.Name).Item(0) as XmlElement;

                Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(node.Name, _itemTypeDictionary2[node.Name]);
                Parse(subnode, (IDomainObject)Item);
            }

            return false;
        }

        /// <summary>
        /// Writes the item into a new element named by FieldTypeElementName and appends it to
        /// element, mirroring PreParse. The cast throws if Item is not a DomainObjectBase.
        /// </summary>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            var subElement = xmlDoc.CreateElement(FieldTypeElementName);
            Serialize(xmlDoc, subElement, (DomainObjectBase)Item);
            element.AppendChild(subElement);
            return false;
        }

        #region Overrides of DomainObjectBase

        protected override string GetXsdTypeName()
        {
            return "passThroughMessageFieldElementType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion

        #endregion
    }
}
