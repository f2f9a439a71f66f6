/*
 * Wraps a single typed value element whose kind is picked by its child element name: intvalue and
 * uintvalue map to integer params, decimalvalue to a double param. Setting ElementName creates a
 * new inner item through the owner document when the current one is missing or of another type.
 * The Item setter then moves change subscriptions from the old item to the new one. PreParse reads
 * the first non-whitespace child of the incoming element, picks the kind from its name and hands
 * that child to the shared param parser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using Common.Interfaces.Statistics;
using DomainObjects.Base;
using System.Linq;

namespace DomainObjects.StatisticsDiagnostics
{
    public class AbsoluteValue : DomainObjectBase, IAbsoluteValueType, IDisposable, IStatisticsDiagnosticsItem, IChoiceItem
    {
        /// <summary>
        /// Concrete types, used to test whether the current Item already fits a name;
        /// ItemTypeDictionary2 holds the matching interface types passed to CreateElement, under
        /// the same three keys.
        /// </summary>
        public static readonly Dictionary<string, Type> ItemTypeDictionary = new Dictionary<string, Type>
                                                                              {
                                                                                  {"intvalue", typeof(Param<int>)},
                                                                                  {"uintvalue", typeof(Param<int>)},
                                                                                  {"decimalvalue", typeof(Param<double>)}
                                                                              };
        public static readonly Dictionary<string, Type> ItemTypeDictionary2 = new Dictionary<string, Type>
                                                                              {
                                                                                  {"intvalue", typeof(IParam<int>)},
                                                                                  {"uintvalue", typeof(IParam<int>)},
                                                                                  {"decimalvalue", typeof(IParam<double>)}
                                                                              };
        private object _item;
        private string _elementName;

        public AbsoluteValue(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        public override string Value
        {
            // Yields an empty string when Item is not a Param.
            get { return ((Item as Param != null) ? (Item as Param).GetStringValue() : ""); }
        }

        public string ValueToString
        {
            get { return ((Item as Param != null) ? (Item as Param).GetStringValue() : ""); }
        }

        public object Item
        {
            get { return _item; }
            set
            {
                // The subscription moves from the old item to the new one, so the parent only
                // follows the current Item.
                RemoveSubscription(_item);
                _item = value;
                if (_item != null)
                    SetItemsXpath();
                AddSubscription(_item);
                RaisePropertyChanged("Item");
            }
        }

        public string ElementName
        {
			get { return _elementName; }
			set
			{
                _elementName = value;
				if (value != null)
                {
                    // A name outside the three keys throws KeyNotFoundException after _elementName
                    // has already been stored. When Item's runtime type is Param<int>, switching
                    // from intvalue to uintvalue keeps it, while switching to decimalvalue creates
                    // a new item.
                    var val = ItemTypeDictionary[value];
                    if ((Item == null)||(Item.GetType() != val))
                    {
                        CreateNewItem();
                    }
                    InvokeAtomicChangeEvent(false, false);
				}
				RaisePropertyChanged("ElementName");
            }
        }

        protected override string GetXsdTypeName()
        {
            return "absoluteValueType";
        }
        protected override string GetElementName()
        {
            return "absolutevalue";
        }

        protected override bool ValidateInputXml(XmlElement element)
        {
            // && binds tighter than ||, so this rejects a null element or one named neither
            // absolutevalue nor windowabsolutevalue.
            if (element == null || element.LocalName != "absolutevalue" && element.LocalName != "windowabsolutevalue")
            {
                return false;
            }

            return true;
        }

        public void SetItemsXpath()
        {
        }

        private void CreateNewItem()
        {
            Item = ((OwnerDocument as IExtendedXmlDocument).CreateElement(ElementName, ItemTypeDictionary2[ElementName]));
        }

        protected override bool PreParse(XmlElement element)
        {
            var elementChild = ItemTypeDictionary.Keys.ToList();
            // First throws when the element has no child other than Whitespace nodes; comments and
            // significant whitespace are not skipped.
            var item = element.ChildNodes.Cast<XmlNode>().AsQueryable().First(s => s.NodeType != XmlNodeType.Whitespace);
            if (elementChild.Contains(item.Name))
            {
                // Парсим внутренний параметр
                var data = (element.GetElementsByTagName(item.Name)[0] as XmlElement);
                // Setting ElementName first gives Item the right type before values are parsed
                // into it; GetElementsByTagName matches descendants at any depth, and the first
                // one in document order is used.
                ElementName = item.Name;
                ParseCommonParamExtender(Item as IParam, data);
            }
            // Returns false whether or not a known child was found.
            return false;
        }
        public void Dispose()
        {
            // Each child in Values is unsubscribed and disposed, along with disposable members of
            // list children; Item is handled on its own afterwards, and RemoveAll runs last.
            foreach (object item in Values)
            {
                UnsubscribeFromChanges(item);
                if (item is IDisposable)
                {
                    (item as IDisposable).Dispose();
                }

                if (item is IList)
                {
                    foreach (object i in item as IList)
                    {
                        if (i is IDisposable)
                        {
                            (i as IDisposable).Dispose();
                        }
                    }
                }
            }

            if (Item is IDisposable)
            {
                UnsubscribeFromChanges(Item);
                (Item as IDisposable).Dispose();
            }

            RemoveAll();
        }
    }
}
