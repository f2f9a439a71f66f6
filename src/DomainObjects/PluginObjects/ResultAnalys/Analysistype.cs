/*
 * Keeps one analysis setting as an XML-backed domain object with a single child item of one of
 * four result kinds. The kind is chosen by an element name and mirrored in the integer antype
 * parameter. Setting AnalysisElementName creates a fresh item through the owner document and seeds
 * it with a default event carrying Key. The Item setter then swaps the XML child, sets its XPath
 * and moves the change subscriptions. Changes to antype, and to the acquisition of a
 * ResultMatchCode item, are raised again as this object's own events.
 */
using System;
using System.Linq;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Xml;

using DomainObjects.Base;
using DomainObjects.PluginObjects.ResultAnalys.Events;
using ApplicationDiagnostics;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.PluginObjects.ResultAnalys;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class AnalysisType: DomainObjects.Base.DomainObjectBase, IAnalysisType, IDisposable
    {
        /// <summary>
        /// Maps each item element name to its concrete class. PreParse accepts only these keys, and
        /// PreSerialize uses the class name in its error log. The keys must match
        /// ItemTypeDictionary2, or a lookup in one of them throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<string, Type> ItemTypeDictionary = new Dictionary<string, Type>()
        { 
            {"resultcollection", typeof(ResultCollectionDataType)}, 
            {"resultexpression", typeof(ResultExpressionDataType)}, 
            {"resultpresentation", typeof(ResultPresentationDataType)}, 
            {"resultmatchcode", typeof(ResultMatchCode)} 
        };

        /// <summary>
        /// Maps the same names to the interface types that CreateNewItem passes to the document's
        /// CreateElement.
        /// </summary>
        public static readonly Dictionary<string, Type> ItemTypeDictionary2 = new Dictionary<string, Type>()
        { 
            {"resultcollection", typeof(IResultCollectionDataType)}, 
            {"resultexpression", typeof(IResultExpressionDataType)}, 
            {"resultpresentation", typeof(IResultPresentationDataType)}, 
            {"resultmatchcode", typeof(IResultMatchCodeDataType)} 
        };

        private string _analysisElementName;

        private IParamChangedNotificatorObject _analysisItem;

        public event EventHandler AntypeChanged;

        public event EventHandler MatchCodeAcquisitionChanged;

        public AnalysisType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            
            // Picks the result-collection kind when no name is set yet, and that assignment
            // creates the first item. The antype parameter must exist as Param<int>, or the
            // subscription below throws.
            if (AnalysisElementName == null)
                AnalysisElementName = "resultcollection";
            (_params["antype"] as Param<int>).ValueChanged += OnAntypeChanged;
        }

        private void OnAntypeChanged(object sender, EventArgs e)
        {
            if (AntypeChanged != null)
                AntypeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads and writes the antype parameter itself, whose ValueChanged the constructor
        /// subscribed to.
        /// </summary>
        public int AnType
        {
            get
            {
                return (_params["antype"] as IParam<int>).Value;
            }
            set
            {
                (_params["antype"] as IParam<int>).Value = value;
            }
        }

        public object Item
        {
            get
            {
                return _analysisItem;
            }
            // The old item is unsubscribed and taken out of the XML tree before the field is
            // replaced. The new item is appended before its XPath is built. A value that is not an
            // XmlNode implementing IParamChangedNotificatorObject throws InvalidCastException,
            // while null only detaches the old item.
            set
            {
                if (_analysisItem != null)
                {
                    RemoveSubscription(_analysisItem);
                    RemoveChild((XmlNode)_analysisItem);
                }
                _analysisItem = (IParamChangedNotificatorObject)value;

                if (_analysisItem != null)
                {
                    AppendChild((XmlNode)_analysisItem);
                    SetItemsXpath();
                    AddSubscription(_analysisItem);
                }
                RaisePropertyChanged("Item");
            }
        }

        /// <summary>
        /// Joins this object's XPath and the element name, so "/job/analysistype" with
        /// "resultexpression" gives "/job/analysistype/resultexpression".
        /// </summary>
        public void SetItemsXpath()
        {
            (Item as DomainObjectBase).XPath = string.Format("{0}/{1}", XPath, AnalysisElementName);
        }

        /// <summary>
        /// Copies the key onto the first event of each non-empty list in the item, as well as onto
        /// Key for default events created later.
        /// </summary>
        public void SetMessageKey(int key)
        {
            Key = key;
            foreach (var response in this.EventsSet)
            {
                response.Key = key;
            }
        }

        public string AnalysisElementName
        {
            get
            {
                return _analysisElementName;
            }
            // An unchanged name keeps the existing item. Any other non-null name replaces it with
            // a newly created one, and null leaves it in place.
            set
            {
                if (_analysisElementName == value)
                    return;

                _analysisElementName = value;
                if (value != null)
                    CreateNewItem();
                RaisePropertyChanged("AnalysisElementName");
            }
        }

        /// <summary>
        /// The name is set before AnType, so the new item already exists when antype changes. For
        /// example, IResultPresentationDataType gives "resultpresentation" and 2, and any unmatched
        /// type gives "resultmatchcode" and 3.
        /// </summary>
        public void ChangeType(Type type)
        {
            if (type == typeof(IResultCollectionDataType))
            {
                AnalysisElementName = "resultcollection";
                AnType = 0;
            }
            else if (type == typeof(IResultExpressionDataType))
            {
                AnalysisElementName = "resultexpression";
                AnType = 1;
            }
            else if (type == typeof(IResultPresentationDataType))
            {
                AnalysisElementName = "resultpresentation";
                AnType = 2;
            }
            else
            {
                AnalysisElementName = "resultmatchcode";
                AnType = 3;
            }
        }

        private int _key;
        /// <summary>
        /// Only events created after this point get the new value; SetMessageKey also updates
        /// existing ones.
        /// </summary>
        public int Key
        {
            get { return _key; }
            set { _key = value; RaisePropertyChanged("Key"); }
        }

        /// <summary>
        /// Yields the first element of every non-empty IList among the item's values. Later
        /// elements are skipped, and a first element that is not an event comes out as null.
        /// </summary>
        public IEnumerable<IResultCollectionEvent> EventsSet
        {
            get
            {
                return (Item as IDomainObject).Values.Where(s => s is System.Collections.IList && (s as System.Collections.IList).Count > 0)
                    .Select(collection => (collection as System.Collections.IList)[0] as IResultCollectionEvent);
            }
        }

        /// <summary>
        /// Unhooks the old match-code item first, so its changes stop reaching this object. Each
        /// kind then gets one event keyed with Key if its list is empty. A match-code item gets
        /// both a match and a no-match event, with the no-match list enabled first.
        /// </summary>
        private void CreateNewItem()
        {
            if (Item is ResultMatchCode)
                (Item as ResultMatchCode).MatchCodeAcquisitionChanged -= OnMatchCodeAcquisitionChanged;

            Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(AnalysisElementName, ItemTypeDictionary2[AnalysisElementName]);

            if (Item is ResultCollectionDataType)
            {
                if ((Item as ResultCollectionDataType).SuccessEvent.Count == 0)
                    (Item as ResultCollectionDataType).SuccessEvent.Add(new SuccessEvent(OwnerDocument as IExtendedXmlDocument, _baseSchema) { Key = Key});
            }
            else if (Item is ResultExpressionDataType)
            {
                if ((Item as ResultExpressionDataType).GoodReadEvt.Count == 0)
                    (Item as ResultExpressionDataType).GoodReadEvt.Add(new GoodReadEvent(OwnerDocument as IExtendedXmlDocument, _baseSchema) { Key = Key});
            }
            else if (Item is ResultMatchCode)
            {
                if ((Item as ResultMatchCode).MatchCodeEvt.Count == 0)
                    (Item as ResultMatchCode).MatchCodeEvt.Add(new MatchCodeEvent(OwnerDocument as IExtendedXmlDocument, _baseSchema) { Key = Key});
                if ((Item as ResultMatchCode).NoMatchCodeEvt.Count == 0)
                {
                    ((Item as ResultMatchCode).NoMatchCodeEvt as SerializableObservableCollection<INoMatchCodeEvtType>).VisibilityState = Common.Enums.VisibilityState.Enabled;  
                    (Item as ResultMatchCode).NoMatchCodeEvt.Add(new NoMatchCodeEvent(OwnerDocument as IExtendedXmlDocument, _baseSchema) { Key = Key});
                }
                (Item as ResultMatchCode).MatchCodeAcquisitionChanged += OnMatchCodeAcquisitionChanged;
            }
            else //ResultPresentationDataType
            {
                if ((Item as ResultPresentationDataType).SuccessEvent.Count == 0)
                    (Item as ResultPresentationDataType).SuccessEvent.Add(new SuccessEvent(OwnerDocument as IExtendedXmlDocument, _baseSchema) { Key = Key});
            }
        }

        /// <summary>
        /// Forwards the change with a null sender and null arguments.
        /// </summary>
        void OnMatchCodeAcquisitionChanged(object sender, EventArgs e)
        {
            if (MatchCodeAcquisitionChanged != null)
                MatchCodeAcquisitionChanged.Invoke(null, null);
        }

        /// <summary>
        /// Writes each Param entry as a child named by its key, then the item inside an element
        /// named AnalysisElementName. With no item, it logs an error and writes no item element.
        /// </summary>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            foreach (string s in _params.Keys)
            {
                if (_params[s] is Param)
                {
                    XmlElement prm = xmlDoc.CreateElement(s);
                    (_params[s] as Param).Serialize(xmlDoc, prm);
                    element.AppendChild(prm);
                }
            }
            // This local hides the _analysisItem field and holds only the new XML element.
            XmlElement _analysisItem = xmlDoc.CreateElement(AnalysisElementName);
            if (Item != null)
            {
                Serialize(xmlDoc, _analysisItem, Item as IDomainObject);
                element.AppendChild(_analysisItem);
            }
            else
            {
                log(logLevels.Error, SERIALIZE_LOG_MESSAGE, this.GetType().Name, AnalysisElementName, ItemTypeDictionary[AnalysisElementName].Name); 
            }

            return false;
        }

        /// <summary>
        /// Takes the first child that has children and is not antype; if there is none, First
        /// throws InvalidOperationException. A known name selects the item kind, then the first
        /// descendant with that tag is parsed into the item. An unknown name leaves the item as it
        /// was.
        /// </summary>
        protected override bool PreParse(System.Xml.XmlElement element)
        {
            List<string> ItemNames = ItemTypeDictionary.Keys.ToList<string>();
            XmlNode n = element.ChildNodes.Cast<XmlNode>().AsQueryable()
                .First(s => s.HasChildNodes
                            && s.Name != "antype");

            if (ItemNames.Contains(n.Name))
            {
                XmlElement _an_node = element.GetElementsByTagName(n.Name).Item(0) as XmlElement;
                AnalysisElementName = n.Name;
                Parse(_an_node, Item as IDomainObject);
            }

            return true;
        }

        protected override void PostParse()
        {

        }

        protected override string GetXsdTypeName()
        {
            return "analysisType";
        }

        protected override string GetElementName()
        {
            return "analysistype";
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Removes every subscriber of both public events.
        /// </summary>
        public void Dispose()
        {
            AntypeChanged = null;
            MatchCodeAcquisitionChanged = null;
        }

        #endregion
    }
}
