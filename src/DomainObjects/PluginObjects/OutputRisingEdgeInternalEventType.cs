/*
 * Rising-edge counterpart of the falling-edge event list. It keeps an ObservableCollection of
 * integer event numbers and maps it to a triggers element holding value children. Parsing and
 * serializing go through PreParse and PreSerialize into the private ParseParamSet and
 * SerializeParamSet helpers. Edits to the list raise ParamSetChanged through the CollectionChanged
 * handler, except during SetDefaults and parsing, which detach the handler while they refill. The
 * element name triggers matches the key that OutputRisingEdgeInternalTrigger.Triggers looks up.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Common.Attributes;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects
{
    public class OutputRisingEdgeInternalEventType : Base.DomainObjectBase, IOutputRisingEdgeInternalEventType
        {
        #region Components

        private ObservableCollection<Int32> _risingEdgeInternalEvents;
        #endregion

        #region CTORs

        public OutputRisingEdgeInternalEventType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // Only this constructed collection is wired to the handler; the property setter does
            // not rewire a replacement collection.
            RisingEdgeInternalEvents = new ObservableCollection<Int32>();
            RisingEdgeInternalEvents.CollectionChanged += RisingEdgeInternalEventsCollectionChanged;
        }

        #endregion

        /// <summary>
        /// Raised when the collection changes; nothing is raised when there are no subscribers.
        /// </summary>
        public event EventHandler ParamSetChanged;

        [XPath("RisingEdgeInternalEvents/value")]
        public ObservableCollection<Int32> RisingEdgeInternalEvents
        {
            get { return _risingEdgeInternalEvents; }
            set
            {
                _risingEdgeInternalEvents = value;
                RaisePropertyChanged("RisingEdgeInternalEvents");
            }
        }

		private void RisingEdgeInternalEventsCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			ParamSetChanged?.Invoke( this, EventArgs.Empty );
		}
		#region Overrides

        /// <summary>
        /// Writes the current numbers into the element, then returns false to the base serializer.
        /// </summary>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            SerializeParamSet(xmlDoc, element);
            return false;
        }

        protected override bool PreParse(XmlElement element)
		{
            ParseParamSet(element);
            return false;
		}

        /// <summary>
        /// Refills the list silently. Without the detach, Clear and every Add would each raise
        /// ParamSetChanged; for example, three defaults would raise four events.
        /// </summary>
        public void SetDefaults(IEnumerable<int> defaults)
        {
            RisingEdgeInternalEvents.CollectionChanged -= RisingEdgeInternalEventsCollectionChanged;

            RisingEdgeInternalEvents.Clear();
            foreach (var value in defaults)
            {
                RisingEdgeInternalEvents.Add(value);
            }

            RisingEdgeInternalEvents.CollectionChanged += RisingEdgeInternalEventsCollectionChanged;
        }

        /// <summary>
        /// Clears the list, then adds each child value element whose text parses as an Int32, in
        /// document order. For example,
        /// &lt;value&gt;12&lt;/value&gt;&lt;value&gt;&lt;/value&gt;&lt;value&gt;4&lt;/value&gt;
        /// gives [12, 4].
        /// </summary>
        private void ParseParamSet(XmlElement element)
        {
            RisingEdgeInternalEvents.CollectionChanged -= RisingEdgeInternalEventsCollectionChanged;

            RisingEdgeInternalEvents.Clear();
            var valueItems = element.SelectNodes($"value");
            Int32 val;
            foreach (XmlElement valuenode in valueItems)
            {
                if (Int32.TryParse(valuenode.InnerText, out val))
                {
                    RisingEdgeInternalEvents.Add(val);
                }
            }

            RisingEdgeInternalEvents.CollectionChanged += RisingEdgeInternalEventsCollectionChanged;
        }

        /// <summary>
        /// Adds one value child per number, as decimal text and in list order, which is the shape
        /// ParseParamSet reads. An empty list writes nothing.
        /// </summary>
        private void SerializeParamSet(XmlDocument xmlDoc, XmlElement subElement)
        {
            if (RisingEdgeInternalEvents.Count > 0)
            {
                foreach (var item in RisingEdgeInternalEvents)
                {
                    ExtendedXmlElement.SerializeString(xmlDoc, subElement, "value", item.ToString());
                }
            }
        }

        protected override string GetXsdTypeName()
        {
            return "paramSetOutputRisingEdgeInternalEventType";
        }

        protected override string GetElementName()
        {
            return "triggers";
        }

		#endregion
	}
}
