/*
 * Wraps one decoder-specific result item and maps it to and from a "toolresult" XML element with
 * four integer attributes and one child element for the item. Serialization looks up the item's
 * tag by its runtime type in _itemTypeDictionary, and parsing switches on the same tags in
 * ParseItem, so the two lists must stay in step for a round trip. Parsing runs in a fixed order:
 * Boolean param children, then attributes, then the item. That way ParamRefKey2 is already known
 * when the Item setter copies it into the item's IptKey, and LogicalResult is already parsed when
 * it is copied onto the item.
 */
using System.Collections;
using System.Collections.Generic;
using DomainObjects.Base;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using ApplicationDiagnostics;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces;
using DomainObjects.Helpers;
using System.Xml.Schema;
using System.Runtime.Serialization;

using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;


namespace DomainObjects.ToolResults
{
    [DataContract]
    [KnownType(typeof(DomainObjects.ToolResults.ToolResult1DDecoder))]
    [KnownType(typeof(DomainObjects.ToolResults.ToolResult2DDecoder))]
    public class ToolResult : DomainObjectBase, IToolResultType
    {
        #region Fields

        private IToolResult _item;
        private int _resultNumber;
        private bool _isSelected;

        #region Serializition Dictionaries

        /// <summary>
        /// SerializeItem indexes this map with Item.GetType(), so serializing an item whose type is
        /// not listed here throws KeyNotFoundException; the tag strings must equal ParseItem's case
        /// labels.
        /// </summary>
        static Dictionary<Type,string> _itemTypeDictionary = new Dictionary<Type, string>()
            {
                {typeof(ToolResult1DDecoder), "toolresult1ddecoder"},
                {typeof(ToolResult2DDecoder), "toolresult2ddecoder"},
                {typeof(ToolResultPostalCodesDecoder), "toolresultpostalcodesdecoder"},
                {typeof(ToolResultVericodeDecoder), "toolresultvericodedecoder"},
                {typeof(FilterToolResult), "filtertoolresult"}
            };

        #endregion

        #endregion

        #region Ctor

        public ToolResult(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema) { }
        #endregion

        #region Interface members


        /// <summary>
        /// The explicit IChoiceItem setter stores null for any value that is not an IToolResult and
        /// bypasses the public setter, so it neither sets IptKey nor raises PropertyChanged.
        /// </summary>
        object IChoiceItem.Item
        {
            get { return _item; }
            set { _item = value as IToolResult; }
        }

        [DataMember]
        public IToolResult Item
        {
            get
            {
                return _item;
            }
            set
            {
                // if Item didn't change because of the reference was reseted
                if (_item == value)
                    return;

                _item = value;
                // The item is stamped with ParamRefKey2 at assignment, so ParamRefKey2 must hold
                // its final value before Item is set; a later change to ParamRefKey2 is not copied
                // to the item.
                _item.IptKey = (uint)ParamRefKey2;
                RaisePropertyChanged("Item");
            }
        }

        public ImageSource Image { get; set; }

        public bool EndUserModifiable { get; set; }

        #region WPF specific

        public bool IsSelected { get { return _isSelected; } set { _isSelected = value; RaisePropertyChanged("IsSelected"); } }
        public int ResultNumber { get { return _resultNumber; } set { _resultNumber = value; RaisePropertyChanged("ResultNumber"); } }

        #endregion

        #region Attributes
        public bool LogicalResult
        {
            // The value lives in the base _params dictionary under "logicalresult"; if that entry
            // is missing or not a Param<bool>, the as cast yields null and the access throws
            // NullReferenceException.
            get { return (_params["logicalresult"] as Param<bool>).Value; }
            set { (_params["logicalresult"] as Param<bool>).Value = value; }
        }
        public int ParamRefKey { get; set; }

        public int ParamRefKey2 { get; set; }

        public int PhaseId { get; set; }

        public int ImageId { get; set; }
        #endregion
        #endregion
        public void SetItemsXpath()
        {
        }
        #region Serialization Implemantation
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            //serialize child elements

            SerializeAttributes(element);

            SerializeItem(xmlDoc, element);

            return false;
        }

        private void SerializeItem(XmlDocument xmlDoc, XmlElement element)
        {
            // The child tag is chosen from the item's runtime type. For example, a
            // ToolResult2DDecoder item produces a <toolresult2ddecoder> element, which the base
            // Serialize fills before it is appended.
            var itemXmlElement = xmlDoc.CreateElement(_itemTypeDictionary[Item.GetType()]);
            Serialize(xmlDoc, itemXmlElement, Item);
            
            // Adds the whole toolResult to the top element
            element.AppendChild(itemXmlElement);
        }

        /// <summary>
        /// Parses in three steps whose order matters: Boolean param children first (so
        /// LogicalResult is ready for ParseToolResultItem), then attributes (so ParamRefKey2 is
        /// ready for the Item setter), then the item.
        /// </summary>
        protected override Boolean PreParse(XmlElement element)
        {
            //parsing all child elements:
            var names = _params.Keys.ToList();
            foreach (XmlNode childNode in element.ChildNodes)
            {
                // A child is handled only if its tag is a _params key and that entry is a
                // Param<Boolean>; all other children, including the item element, are skipped in
                // this loop.
                if (names.Contains(childNode.Name))
                {
                    // GetElementsByTagName searches all descendants and returns the first
                    // same-named element in document order, not necessarily childNode itself.
                    var childElem = element.GetElementsByTagName(childNode.Name).Item(0) as XmlElement;
                    if (_params[childNode.Name] is Param<Boolean>)
                    {
                        ParseCommonParamExtender((IParam) _params[childNode.Name], childElem);
                    }
                }
            }
            //getting attributes:
            GetAttributes(element);

            //getting item
            Item = ParseToolResultItem(element, (uint) ParamRefKey2);

            return false;
        }
        #endregion
        protected override string GetXsdTypeName()
        {
            return "toolResultType";
        }
        protected override string GetElementName()
        {
            return "toolresult";
        }       
        /// <summary>
        /// Unsubscribes and disposes each object in Values, disposes every IDisposable element of
        /// any list value, then handles the item and finally clears the collection with RemoveAll.
        /// </summary>
        public  void Dispose()
        {
            foreach (var obj in Values)
            {
                UnsubscribeFromChanges(obj);
                if (obj is IDisposable)
                {
                    (obj as IDisposable).Dispose();
                }

                if (obj is IList)
                {
                    foreach (var item in (obj as IList))
                    {
                        if (item is IDisposable)
                        {
                            (item as IDisposable).Dispose();
                        }
                    }
                }
            }
            // The item is unsubscribed and disposed only when it implements IDisposable; otherwise
            // it is left subscribed.
            if (Item is IDisposable)
            {
                UnsubscribeFromChanges(Item);
                (Item as IDisposable).Dispose();
            }
            RemoveAll();
        }

        #region Serialization private methods
        private void GetAttributes(XmlElement xmlElement)
        {
            // Attributes are read as "phaseId" and "imageId", the same names they are written
            // with; XML names are case-sensitive.
            ParamRefKey = ParseIntAttribute(xmlElement, "paramRefKey");
            ParamRefKey2 = ParseIntAttribute(xmlElement, "paramRefKey2");
            PhaseId = ParseIntAttribute(xmlElement, "phaseId");
            ImageId = ParseIntAttribute(xmlElement, "imageId");
        }
        /// <summary>
        /// Writes the same four attribute names that GetAttributes reads, each as the integer's
        /// decimal text.
        /// </summary>
        private void SerializeAttributes(XmlElement xmlElement)
        {
            xmlElement.SetAttribute("paramRefKey", ParamRefKey.ToString().ToLower());
            xmlElement.SetAttribute("phaseId", PhaseId.ToString().ToLower());
            xmlElement.SetAttribute("imageId", ImageId.ToString().ToLower());
            xmlElement.SetAttribute("paramRefKey2", ParamRefKey2.ToString().ToLower());         
        }

        /// <summary>
        /// Every element child except logicalresult goes to ParseItem, and each result overwrites
        /// item, so the last such element decides. For example, children
        /// &lt;logicalresult/&gt;&lt;toolresult1ddecoder/&gt; yield a ToolResult1DDecoder, while an
        /// unknown tag placed after a known one leaves item null.
        /// </summary>
        private IToolResult ParseToolResultItem(XmlElement toolResultElement, uint iptKey)
        {
            IToolResult item = null;
            foreach (XmlNode childNode in toolResultElement.ChildNodes)
            {
                if (!(childNode is XmlElement) || childNode.Name == "logicalresult")
                    continue;

                var xmlElement = (XmlElement) childNode;
                item = ParseItem(xmlElement, iptKey) as IToolResult;
            }

            if (item == null) log(logLevels.Error,string.Format("{0} element should not to be null for {1}!","toolResultItem",GetElementName()));

            // Copies this wrapper's parsed logicalresult onto the item; this only works because
            // PreParse parses the Boolean params before calling this method.
            item.LogicalResult = LogicalResult;
            
            return item;
        }

        /// <summary>
        /// Switches on LocalName, so a namespace prefix on the tag does not affect the match. Each
        /// case builds the matching type with this object's owner document and _baseSchema, then
        /// fills it with the base Parse. An unmatched tag logs an error and returns null.
        /// </summary>
        private object ParseItem(XmlElement xmlElement, uint iptKey)
        {
            switch (xmlElement.LocalName)
            {
                case "toolresult1ddecoder":
                    {
                        var item = new ToolResult1DDecoder(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        Parse(xmlElement,item);
                        return item;
                    }
                case "toolresult2ddecoder":
                    {
                        var item = new ToolResult2DDecoder(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        Parse(xmlElement, item);
                        return item;
                    }
                case "toolresultpostalcodesdecoder":
                    {
                        var item = new ToolResultPostalCodesDecoder(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        Parse(xmlElement, item);
                        return item;
                    }
                case "toolresultvericodedecoder":
                    {
                        var item = new ToolResultVericodeDecoder(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        Parse(xmlElement, item);
                        return item;
                    }    
                case "filtertoolresult": 
                    {
                        var item = new FilterToolResult(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        Parse(xmlElement, item);
                        return item;
                    }
            }
            log(logLevels.Error,string.Format("Failed to parse {0} element for {1}!","toolResultItem",GetElementName()));
            return null;
        }

       
        #endregion

    }
}
