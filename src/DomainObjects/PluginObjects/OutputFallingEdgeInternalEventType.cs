/*
 * Holds a list of integer event numbers for falling edges and converts it to and from a triggers
 * element made of value children. PreParse and PreSerialize pass the element to ParseParamSet and
 * SerializeParamSet, which read and write one value child per number, in list order. A
 * CollectionChanged handler turns edits to the list into the ParamSetChanged event. SetDefaults
 * and parsing detach that handler while they reload, so a bulk reload raises no event. The element
 * name triggers is the same key that OutputFallingEdgeInternalTrigger.Triggers reads from its
 * parameter map.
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
    public class OutputFallingEdgeInternalEventType : Base.DomainObjectBase, IOutputFallingEdgeInternalEventType
        {
        #region Components

        private ObservableCollection<Int32> _fallingEdgeInternalEvents;
        #endregion

        #region CTORs

        public OutputFallingEdgeInternalEventType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // The handler is attached to this collection instance only; assigning a different
            // collection through the setter does not attach it.
            FallingEdgeInternalEvents = new ObservableCollection<Int32>();
            FallingEdgeInternalEvents.CollectionChanged += FallingEdgeInternalEventsCollectionChanged;
        }

        #endregion

        /// <summary>
        /// Raised when the collection changes; a change with no subscriber raises nothing.
        /// </summary>
        public event EventHandler ParamSetChanged;

        [XPath("FallingEdgeInternalEvents/value")]
        public ObservableCollection<Int32> FallingEdgeInternalEvents
        {
            get { return _fallingEdgeInternalEvents; }
            set
            {
                _fallingEdgeInternalEvents = value;
                RaisePropertyChanged("FallingEdgeInternalEvents");
            }
        }
        #region Overrides

        /// <summary>
        /// Writes the list values into the element before returning false to the base serializer.
        /// </summary>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            SerializeParamSet(xmlDoc, element);
            return false;
        }

		private void FallingEdgeInternalEventsCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			ParamSetChanged?.Invoke( this, EventArgs.Empty );
		}

		protected override bool PreParse(XmlElement element)
		{
            ParseParamSet(element);
            return false;
		}

        /// <summary>
        /// Detaching the handler first keeps Clear and each Add from raising ParamSetChanged. For
        /// example, defaults [2, 5] leave the list exactly [2, 5] without any event.
        /// </summary>
        public void SetDefaults(IEnumerable<int> defaults)
        {
            FallingEdgeInternalEvents.CollectionChanged -= FallingEdgeInternalEventsCollectionChanged;

            FallingEdgeInternalEvents.Clear();
            foreach (var value in defaults)
            {
                FallingEdgeInternalEvents.Add(value);
            }

            FallingEdgeInternalEvents.CollectionChanged += FallingEdgeInternalEventsCollectionChanged;
        }

        /// <summary>
        /// Rebuilds the list from child value elements and skips any whose text is not an Int32.
        /// For example,
        /// &lt;value&gt;3&lt;/value&gt;&lt;value&gt;x&lt;/value&gt;&lt;value&gt;7&lt;/value&gt;
        /// gives [3, 7], and an element with no value children gives an empty list.
        /// </summary>
        private void ParseParamSet(XmlElement element)
        {
            FallingEdgeInternalEvents.CollectionChanged -= FallingEdgeInternalEventsCollectionChanged;

            FallingEdgeInternalEvents.Clear();
            var valueItems = element.SelectNodes($"value");
            Int32 val;
            foreach (XmlElement valuenode in valueItems)
            {
                if (Int32.TryParse(valuenode.InnerText, out val))
                {
                    FallingEdgeInternalEvents.Add(val);
                }
            }

            FallingEdgeInternalEvents.CollectionChanged += FallingEdgeInternalEventsCollectionChanged;
        }

        /// <summary>
        /// Emits one value child per number, as decimal text and in list order, which ParseParamSet
        /// reads back. An empty list adds no children.
        /// </summary>
        private void SerializeParamSet(XmlDocument xmlDoc, XmlElement subElement)
        {
            if (FallingEdgeInternalEvents.Count > 0)
            {
                foreach (var item in FallingEdgeInternalEvents)
                {
                    ExtendedXmlElement.SerializeString(xmlDoc, subElement, "value", item.ToString());
                }
            }
        }

        protected override string GetXsdTypeName()
        {
            return "paramSetOutputFallingEdgeInternalEventType";
        }

        protected override string GetElementName()
        {
            return "triggers";
        }

		#endregion
	}
}
