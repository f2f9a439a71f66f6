/*
 * Represents one statistic entry whose content is a choice between an aggregate entry and a
 * single-value entry, held as Item. The choice is keyed by child element name through
 * _itemTypeDictionary. PreParse finds the chosen child, creates the matching typed element through
 * the owner document and parses into it. PreSerialize writes the Param-typed params and then the
 * chosen item. Setting ChoiseElementName or Item swaps the child element and moves the change
 * subscriptions to the new item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using ApplicationDiagnostics;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using Common.Interfaces.Statistics;
using Common.Helpers;
using System.Xml;
using DomainObjects.Base;

namespace DomainObjects.StatisticsDiagnostics
{
    public class StatisticEntry : DomainObjectBase, IStatisticEntryType, IChoiceItem, IDisposable, IStatisticsDiagnosticsItem
    {
        private object _item;
        private string _choiseElementName;

        /// <summary>
        /// Maps each allowed choice element name to the interface type that the document's
        /// CreateElement is asked for; any name missing from this map makes the lookups throw
        /// KeyNotFoundException.
        /// </summary>
        public readonly Dictionary<string, Type> _itemTypeDictionary = new Dictionary<string, Type>
                                                                           {
                                                                                   {"aggregatestatisticentry",typeof(IAggregateStatisticEntryType)},
                                                                                   {"singlestatisticentry",typeof(IStatisticValuesType)}
                                                                           };

        public StatisticEntry(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema){}

        public object Item
        {
            get { return _item; }
            set
            {
                // A new value with the same runtime type as the current item is ignored, so the
                // existing child and its subscriptions stay in place.
                if (_item != null && value != null && _item.GetType() == value.GetType()) return;
                RemoveSubscription(_item);
                // Removes the old item only if it really is a child here, since RemoveChild throws
                // for a node that is not.
                if (Item != null && ChildNodes.OfType<XmlElement>().Contains<object>(Item))
                    RemoveChild(Item as XmlElement);
                _item = value;
                if (_item != null)
                {
                    SetItemsXpath();
                    AppendChild(Item as XmlElement);
                }
                AddSubscription(_item);
            }
        }
        public string ChoiseElementName
        {
            get { return _choiseElementName; }
            set
            {
                _choiseElementName = value;
                // A new element is created only when there is no item or its runtime type differs
                // from the mapped type; the Item setter then swaps it in.
                if (Item == null || Item.GetType() != _itemTypeDictionary[_choiseElementName])
                    Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(_choiseElementName, _itemTypeDictionary[_choiseElementName]);
            }
        }

        public int Key
        {
            get { return (_params["statkey"] as IParam<int>).Value; }
        }

        protected override string GetXsdTypeName()
        {
            return "statisticEntryType";
        }

        protected override string GetElementName()
        {
            return "statisticentry";
        }

        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            foreach (var name in _params.Keys)
                if(_params[name] is DomainObjects.Base.Param)
                {
                    var paramElement = xmlDoc.CreateElement(name);
                    (_params[name] as DomainObjects.Base.Param).Serialize(xmlDoc, paramElement);
                    element.AppendChild(paramElement);
                }
            // The wrapper element is named after the current choice and is appended only when an
            // item exists; otherwise the missing item is logged.
            var itemElement = xmlDoc.CreateElement(_choiseElementName);
            if (Item != null)
            {
                Serialize(xmlDoc, itemElement, (IDomainObject)Item);
                element.AppendChild(itemElement);
            }
            else
                log(logLevels.Error, SERIALIZE_LOG_MESSAGE,
                        GetType().Name, _choiseElementName, _itemTypeDictionary[_choiseElementName].Name);
            return false;
        }

        protected override bool PreParse(XmlElement element)
        {
            var names = _itemTypeDictionary.Keys.ToList();
            // Picks the first direct child that has content and is named after one of the choices,
            // for example a non-empty singlestatisticentry.
            var itemElement = element.ChildNodes.Cast<XmlNode>().AsQueryable().FirstOrDefault(s => s.HasChildNodes && names.Contains(s.Name));
            if (itemElement != null)
            {
                _choiseElementName = itemElement.Name;
                // This looks the name up among all descendants and takes the first match in
                // document order.
                var xmlElement = element.GetElementsByTagName(itemElement.Name).Item(0) as XmlElement;
                Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(itemElement.Name, _itemTypeDictionary[itemElement.Name]);
                Parse(xmlElement, (IDomainObject)Item);
            }
            // Returns true even when no choice child is found, leaving Item as it was.
            return true;
        }

        public void SetItemsXpath()
        {
        }

        public void Dispose()
        {
        }
    }
}
