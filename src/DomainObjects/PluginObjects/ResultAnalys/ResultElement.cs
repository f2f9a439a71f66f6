/*
 * Represents one term of a result expression: either a reference to an image-processing tool
 * element or an operator stored as an int. ElementName picks the kind, and setting it to a new
 * non-null value creates a matching item through the owner document. The Item setter moves event
 * subscriptions to the new item and sets its XPath under this element. PreSerialize writes the
 * item as a child element named after ElementName, and PreParse reads the first non-whitespace
 * child back, setting ElementName from its name before parsing into the new item.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using BaseInterfaces;
using Common.Helpers;

using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using Common.Interfaces.Job.Base;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class ResultElement : DomainObjectBase, IResultElementType
    {
        #region Constants

        /// <summary>
        /// Name of Element in Xml representation
        /// </summary>
        private const string ELEMENT_NAME = "resultelement";
        #endregion Constants

        #region fields

        /// <summary>
        /// Concrete types per child element name; PreParse accepts only these keys, and
        /// PreSerialize looks up ElementName here.
        /// </summary>
        public static readonly Dictionary<string, Type> ItemTypeDictionary = new Dictionary<string, Type>
            {
                {"idtoolelementreference", typeof (IdToolElement)},
                {"operatorelement", typeof (Param<int>)}
            };

        /// <summary>
        /// Interface types per child element name, passed to the document's CreateElement when a
        /// new item is built.
        /// </summary>
        public static readonly Dictionary<string, Type> ItemTypeDictionary2 = new Dictionary<string, Type>
            {
                {"idtoolelementreference", typeof (IIdToolReference)},
                {"operatorelement", typeof (IParam<int>)}
            };

        private string _elementName;
        private object _item;

        #endregion fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ResultElement(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ResultElement(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ResultElement(int operatorType, IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        {
            // Setting the name creates the operator item first, so the cast below operates on a
            // fresh Param<int>.
            ElementName = "operatorelement";
            ((Param<int>) Item).Value = operatorType;
        }

        #endregion Constructors

        #region Свойства

        public string ElementName
        {
            get { return _elementName; }
            set
            {
                // Assigning the current name returns early and keeps the existing item and its
                // values. Setting null clears the name but leaves Item untouched.
                if (_elementName == value)
                {
                    return;
                }
                _elementName = value;
                if (value != null)
                {
                    CreateNewItem();
                }
                RaisePropertyChanged("ElementName");
            }
        }

        public object Item
        {
            get { return _item; }
            set
            {
                // Unsubscribing from the old item before replacing it stops change events from an
                // item that is no longer held.
                RemoveSubscription(_item);
                _item = value;

                // For example, with this.XPath "x/resultelement" and ElementName
                // "operatorelement", the item's XPath becomes "x/resultelement/operatorelement".
                if (_item != null)
                    SetItemsXpath();

                AddSubscription(_item);
                RaisePropertyChanged("Item");
            }
        }

        #endregion Свойства

        #region Implementation of IResultElementType

        /// <summary>
        /// Gets or sets the tool reference.
        /// </summary>
        /// <value>The tool reference.</value>
        public IImageProcessingToolType Tool { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is operator.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is operator; otherwise, <c>false</c>.
        /// </value>
        public bool IsOperator
        {
            get { return ElementName == "operatorelement"; }
        }

        /// <summary>
        /// Sets the tool reference.
        /// </summary>
        /// <param name="tool">The tool.</param>
        public void SetToolReference(IImageProcessingToolType tool)
        {
            // A non-null tool switches to a reference item, creating a new one if the element was
            // an operator. The key and Tool are stored only when the tool is compatible, so an
            // incompatible tool leaves an empty reference.
            if (tool != null)
            {
                ElementName = "idtoolelementreference";
                if ((Item as IReferencable).IsCompatible((IDomainObjectBase)tool))
                {
                    (Item as IdToolElement).RefKey = ((IParamId)tool).ParamId;
                    Tool = tool;
                }

            }
            else if (Item is IdToolElement)
            {
                // A null tool clears the reference only when the item is already a tool reference;
                // an operator item is left unchanged.
                Tool = null;
                (Item as IdToolElement).RefKey = 0;
            }
        }
        #endregion

        #region Вспомогательные методы

        public void SetItemsXpath()
        {
            // The item gets an XPath only if it is a domain object or a Param; any other item is
            // left as it is.
            if (Item is DomainObjectBase)
            {
                (Item as DomainObjectBase).XPath = string.Format("{0}/{1}",this.XPath, ElementName);
            }
            else if (Item is Param)
            {
                (Item as Param).XPath = string.Format("{0}/{1}", this.XPath, ElementName);
            }
        }

        private void CreateNewItem()
        {
            // The dictionary indexer throws KeyNotFoundException when ElementName is not one of
            // the two known names.
            Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(ElementName,ItemTypeDictionary2[ElementName]);
        }
        #endregion

        #region Override methods

        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            // The child element is named after ElementName, so the kind of item can be recovered
            // by name in PreParse.
            XmlElement tmpElem = xmlDoc.CreateElement(ElementName);

            if (ItemTypeDictionary[ElementName] != null)
            {
                if (Item is Param)
                {
                    (Item as Param).Serialize(xmlDoc, tmpElem);
                    element.AppendChild(tmpElem);
                }
                else if (Item is IDomainObject)
                {
                    // A domain-object item is written into the child element by the base class's
                    // Serialize.
                    Serialize(xmlDoc,tmpElem,Item as IDomainObject);
                }
                element.AppendChild(tmpElem);
            }
            // Returns true in every case, including when no item was written.
            return true;
        }

        protected override bool PreParse(XmlElement element)
        {
            var keys = ItemTypeDictionary.Keys.ToList();
            // First throws if the element has only whitespace children or none at all.
            var tmpNode = element.ChildNodes.Cast<XmlNode>().AsQueryable().First(s =>s.NodeType != XmlNodeType.Whitespace);

            // A child whose name is not a known key is skipped, and PreParse still returns true.
            if (keys.Contains(tmpNode.Name))
            {
                  // Setting the name creates a fresh item of the matching kind, which the lines
                  // below then fill from the child node.
                  ElementName = tmpNode.Name;
                if (Item is IParam)
                {
                    ParseCommonParamExtender(Item as IParam,tmpNode as XmlElement);
                }
                else if (Item is IDomainObject)
                {
                    Parse(tmpNode as XmlElement, (Item as IDomainObject));                    
                }
            }
            return true;
        }
        /// <summary>
        /// Compute name of XML schema datatype corresponding to class
        /// </summary>
        protected override string GetXsdTypeName()
        {
            return "resultElementType";
        }

        /// <summary>
        /// Compute name of XML element corresponding to class
        /// </summary>
        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
        #endregion
    }
}
