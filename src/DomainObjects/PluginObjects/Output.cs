/*
 * Keeps one output's event configuration: which inputs, channels, fieldbuses, analysis results and
 * internal triggers switch it on a rising edge and which on a falling edge, held in the rising and
 * falling edge parameters. Outside code assigns context collections (inputs, channels, fieldbus,
 * result analysis). Each setter subscribes to that collection's change notification and rebuilds
 * paired rising and falling OutputEventItem lists from it. Checking or unchecking an item calls
 * AddEvent or the remove methods. These edit the edge collections, hook or unhook the event's
 * change notifications, raise an atomic change, and rebuild the affected item lists so IsChecked
 * and IsEnabled match the stored events again.
 */
namespace DomainObjects.PluginObjects
{
    using Base;
    using Common.Enums;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using Common.Interfaces.Job.Base;
    using DomainObjects;
    using DomainObjects.HelpersExPlugin;
    using DomainObjects.PluginObjects.Events;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;

    /// <summary>
    /// An XML-backed output object. Its parameters come from the base class through _params, and it
    /// keeps six item lists in step with the edge event collections and the assigned contexts.
    /// </summary>
    [Serializable]
    public class Output : DomainObjectBase, ITreeItem, IOutputType, IDisposable
    {
        /// <summary>
        /// Backing store for InputsContext; its setter moves the CollectionChanged subscription
        /// from the old collection to the new one.
        /// </summary>
        private ObservableCollection<IInputType> _inputsContext;
        /// <summary>
        /// Backing store for ChannelsContext; subscribed through the setter the same way, and its
        /// changes rebuild only the channel item lists.
        /// </summary>
        private IChannelType _channelsContext;
        private IGeneralOpModeSettingsType _generalSettings;
        private IResultAnalysisType _resultAnalysis;
        /// <summary>
        /// Backing store for ResultAnalysisContext; each change to the collection rebuilds both
        /// analysis item lists.
        /// </summary>
        private ObservableCollection<IResultAnalysisType> _resultAnalysisContext;
        /// <summary>
        /// Backing store for FieldbusContext. Fieldbuses feed both the channel lists (the fieldbus
        /// itself) and the input lists (its remote outputs), so changes here rebuild both.
        /// </summary>
        private IFieldbusType _fieldbusContext;
        /// <summary>
        /// Backing store for Key; on inner outputs, setting Key also rewrites PhysicalId.
        /// </summary>
        private int _key;

        /// <summary>
        /// Relays the rising-edge trigger ParamSet's SetItemUnchecked, passing the unchecked item's
        /// string and this output as sender.
        /// </summary>
        public event ReRisingEdgeEventsSetItemUnchecked ReRisingUnchecked;

        /// <summary>
        /// Raised by AddEvent only for rising-edge additions, with the new event object (or the
        /// trigger context for internal triggers) and this output; falling-edge additions and
        /// direct AddRisingEvent calls do not raise it.
        /// </summary>
        public event EventEventHandler EventAdded;

        /// <summary>
        /// Raised by RemoveRisingEvent and by ClearAllEvents for rising-edge removals only;
        /// falling-edge removals never raise it.
        /// </summary>
        public event EventEventHandler EventRemoved;

        /// <summary>
        /// Creates the six item lists first, because every context setter and rebuild method clears
        /// and refills them and would fail on null lists. Mode tracking is wired only when the
        /// parameter set has a localoutputmode entry. The trigger ParamSet subscription made here
        /// is the one Dispose removes.
        /// </summary>
        public Output(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            this.OutputChannelRisingEventItems = new ObservableCollection<OutputEventItem>();
            this.OutputChannelFallingEventItems = new ObservableCollection<OutputEventItem>();
            this.OutputInputRisingEventItems = new ObservableCollection<OutputEventItem>();
            this.OutputInputFallingEventItems = new ObservableCollection<OutputEventItem>();
            this.OutputAnalysisFallingEventItems = new ObservableCollection<OutputEventItem>();
            this.OutputAnalysisRisingEventItems = new ObservableCollection<OutputEventItem>();
            if (this.Keys.Contains("localoutputmode"))
            {
                (this._params["localoutputmode"] as Param<int>).ValueChanged += new EventHandler(this.outputModeChanged);
            }
            (this.RisingEdgeEvents.InternalTrigger.Triggers as ParamSet).SetItemUnchecked += new StringArgEventHandler(this.RisingTriggersParamSetUnchecked);
        }

        /// <summary>
        /// Removes every event from both edges and unchecks every internal trigger. Param change
        /// notification is off for the whole sweep and turned back on before the final
        /// notifications. When anything was removed, one extra atomic change is raised. When
        /// nothing was removed but isParamChanged is true, the mode parameter change is reported
        /// instead, so a mode switch on an already empty output is still announced.
        /// </summary>
        public void ClearAllEvents(bool isParamChanged)
        {
            this.IsEnabledParamChangedNotification = false;
            bool anyDeleted = false;
            // Takes First in a loop instead of using foreach, because RemoveEvent removes the item
            // from this same collection and changing a collection during foreach invalidates its
            // enumerator. Each pass shrinks the collection by one until Any is false.
            while (this.RisingEdgeEvents.ChannelEvents.Any<IChannelEvtType>())
            {
                IChannelEvtType current = this.RisingEdgeEvents.ChannelEvents.First<IChannelEvtType>();
                this.RemoveEvent(current, true);
                // Rising removals are announced through EventRemoved, matching RemoveRisingEvent.
                if (this.EventRemoved != null)
                {
                    this.EventRemoved(current, this);
                }
                anyDeleted = true;
            }
            while (this.RisingEdgeEvents.InputEvents.Any<IInputEvtType>())
            {
                IInputEvtType inputEvent = this.RisingEdgeEvents.InputEvents.First<IInputEvtType>();
                this.RemoveEvent(inputEvent, true);
                if (this.EventRemoved != null)
                {
                    this.EventRemoved(inputEvent, this);
                }
                anyDeleted = true;
            }
            while (this.RisingEdgeEvents.AnalysisEvents.Any<IAnalysisEvtReferenceType>())
            {
                IAnalysisEvtReferenceType analysisEvent = this.RisingEdgeEvents.AnalysisEvents.First<IAnalysisEvtReferenceType>();
                this.RemoveEvent(analysisEvent, true);
                if (this.EventRemoved != null)
                {
                    this.EventRemoved(analysisEvent, this);
                }
                anyDeleted = true;
            }
            // Falling-edge removals below do not raise EventRemoved, matching RemoveFallingEvent.
            while (this.FallingEdgeEvents.ChannelEvents.Any<IChannelEvtType>())
            {
                IChannelEvtType item = this.FallingEdgeEvents.ChannelEvents.First<IChannelEvtType>();
                this.RemoveEvent(item, false);
                anyDeleted = true;
            }
            while (this.FallingEdgeEvents.InputEvents.Any<IInputEvtType>())
            {
                IInputEvtType eventItem = this.FallingEdgeEvents.InputEvents.First<IInputEvtType>();
                this.RemoveEvent(eventItem, false);
                anyDeleted = true;
            }
            while (this.FallingEdgeEvents.AnalysisEvents.Any<IAnalysisEvtReferenceType>())
            {
                IAnalysisEvtReferenceType item = this.FallingEdgeEvents.AnalysisEvents.First<IAnalysisEvtReferenceType>();
                this.RemoveEvent(item, false);
                anyDeleted = true;
            }
            // Internal triggers exist only on the rising edge; they are not removed, just set to
            // unchecked.
            foreach (IParamSetItem item in (this.RisingEdgeEvents.InternalTrigger.Triggers as ParamSet).Set)
            {
                item.State = false;
            }
            this.IsEnabledParamChangedNotification = true;
            // RemoveEvent already raised an atomic change per removal; this last one comes after
            // notifications are re-enabled.
            if (anyDeleted)
            {
                this.InvokeAtomicChangeEvent(false, false);
            }
            else if (isParamChanged)
            {
                this.OutputModeValueChanged();
            }
        }

        /// <summary>
        /// True only when the outputname parameter is exactly "RedSpot" and the event is a no-read,
        /// no-code, no-match-code or failure event; any other name or event type gives false.
        /// </summary>
        private bool GetRedSpotFactor(IEvent eventItem) => 
            ((((this._params["outputname"] as IParam<string>).Value == "RedSpot") && ((((eventItem is INoReadEvtType) || (eventItem is INoCodeEvtType)) || (eventItem is INoMatchCodeEvtType)) || (eventItem is IFailureEvtType))));
        /// <summary>
        /// Any kind of change (add, remove, reset) triggers a full rebuild rather than an
        /// incremental update.
        /// </summary>
        private void AnalysisCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnAnalysisContextChanged();
        }

        /// <summary>
        /// Rebuilds both analysis item lists from every event in every result analysis collection.
        /// When the context is null nothing happens and the old items stay. Handlers are detached
        /// before Clear so discarded items can no longer call back into this output. Each event
        /// yields one rising and one falling item, added at the same index of their lists.
        /// </summary>
        private void OnAnalysisContextChanged()
        {
            if (this.ResultAnalysisContext != null)
            {
                foreach (OutputEventItem item in this.OutputAnalysisRisingEventItems)
                {
                    item.IsCheckedChanged -= new EventHandler(this.RisingEventItemIsCheckedChanged);
                }
                foreach (OutputEventItem item2 in this.OutputAnalysisFallingEventItems)
                {
                    item2.IsCheckedChanged -= new EventHandler(this.FallingEventItemIsCheckedChanged);
                }
                this.OutputAnalysisFallingEventItems.Clear();
                this.OutputAnalysisRisingEventItems.Clear();
                foreach (IResultAnalysisType type in this.ResultAnalysisContext)
                {
                    foreach (IResultCollectionEvent eventItem in type.CollectionType.EventsSet)
                    {
                        // Stored references are linked to live events by RefKey equal to the
                        // event's ParamId. Example: an event with ParamId 7, a rising reference
                        // with RefKey 7 and no falling one gives a rising item that is checked and
                        // enabled, and a falling item that is unchecked and disabled.
                        IAnalysisEvtReferenceType second = this.RisingEdgeEvents.AnalysisEvents.FirstOrDefault<IAnalysisEvtReferenceType>(s => s.RefKey == eventItem.ParamId);
                        IAnalysisEvtReferenceType type2 = this.FallingEdgeEvents.AnalysisEvents.FirstOrDefault<IAnalysisEvtReferenceType>(s => s.RefKey == eventItem.ParamId);
                        bool redSpotFactor = this.GetRedSpotFactor(eventItem);
                        // The rising item is enabled only while no falling reference exists, so a
                        // source cannot be checked on both edges through these items.
                        OutputEventItem eventItem3 = new OutputEventItem {
                            IsChecked = second != null,
                            Item = eventItem,
                            Event = second,
                            IsEnabled = type2 == null
                        };
                        // The falling item mirrors the rising one: checked when a falling
                        // reference exists, enabled only while there is no rising reference.
                        OutputEventItem item3 = new OutputEventItem {
                            IsChecked = type2 != null,
                            Item = eventItem,
                            Event = type2,
                            IsEnabled = second == null
                        };
                        // Handlers are attached after IsChecked has its initial value, so building
                        // the lists does not itself call AddEvent or the remove methods.
                        eventItem3.IsCheckedChanged += new EventHandler(this.RisingEventItemIsCheckedChanged);
                        item3.IsCheckedChanged += new EventHandler(this.FallingEventItemIsCheckedChanged);
                        this.OutputAnalysisRisingEventItems.Add(eventItem3);
                        this.OutputAnalysisFallingEventItems.Add(item3);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds both input item lists in two passes: first from visible inputs in
        /// InputsContext, then from each fieldbus's remote outputs. It does nothing when
        /// InputsContext is null, even if a fieldbus context is set. Rising and falling items are
        /// added in pairs, so equal indexes refer to the same source.
        /// </summary>
        private void OnInputsContextChanged()
        {
            if (this.InputsContext != null)
            {
                foreach (OutputEventItem item in this.OutputInputRisingEventItems)
                {
                    item.IsCheckedChanged -= new EventHandler(this.RisingEventItemIsCheckedChanged);
                }
                foreach (OutputEventItem item2 in this.OutputInputFallingEventItems)
                {
                    item2.IsCheckedChanged -= new EventHandler(this.FallingEventItemIsCheckedChanged);
                }
                this.OutputInputRisingEventItems.Clear();
                this.OutputInputFallingEventItems.Clear();
                foreach (IInputType type in this.InputsContext)
                {
                    // Not_visible inputs get no items, but any events already stored for them stay
                    // in the edge collections.
                    if (type.VisibilityState != VisibilityState.Not_visible)
                    {
                        // Matched by RefKey equal to the input's ParamId, the same key AddEvent
                        // writes into new input events.
                        IInputEvtType second = this.RisingEdgeEvents.InputEvents.FirstOrDefault<IInputEvtType>(s => s.RefKey == type.ParamId);
                        IInputEvtType type2 = this.FallingEdgeEvents.InputEvents.FirstOrDefault<IInputEvtType>(s => s.RefKey == type.ParamId);
                        OutputEventItem item3 = new OutputEventItem {
                            IsChecked = second != null,
                            Item = type,
                            Event = second,
                            IsEnabled = type2 == null
                        };
                        OutputEventItem item4 = new OutputEventItem {
                            IsChecked = type2 != null,
                            Item = type,
                            Event = type2,
                            IsEnabled = second == null
                        };
                        item3.IsCheckedChanged += new EventHandler(this.RisingEventItemIsCheckedChanged);
                        item4.IsCheckedChanged += new EventHandler(this.FallingEventItemIsCheckedChanged);
                        this.OutputInputRisingEventItems.Add(item3);
                        this.OutputInputFallingEventItems.Add(item4);
                    }
                }
                // Remote outputs of fieldbuses are listed as inputs of this output. Each item is
                // tagged with the owning fieldbus's TranslationId and Key, so entries with the
                // same name on different fieldbuses stay distinguishable.
                if (this.FieldbusContext != null)
                {
                    foreach (IFieldbus fieldbus in this.FieldbusContext.AllFieldbuses)
                    {
                        foreach (IInputType type3 in fieldbus.RemoteOutputs)
                        {
                            IInputEvtType evt = this.RisingEdgeEvents.InputEvents.FirstOrDefault<IInputEvtType>(s => s.RefKey == type3.ParamId);
                            IInputEvtType type5 = this.FallingEdgeEvents.InputEvents.FirstOrDefault<IInputEvtType>(s => s.RefKey == type3.ParamId);
                            OutputEventItem item7 = new OutputEventItem {
                                IsChecked = evt != null,
                                Item = type3,
                                Event = evt,
                                FildbusContextTranslateId = fieldbus.TranslationId,
                                FildbusContextKey = fieldbus.Key,
                                IsEnabled = type5 == null
                            };
                            OutputEventItem item8 = new OutputEventItem {
                                IsChecked = type5 != null,
                                Item = type3,
                                Event = type5,
                                FildbusContextTranslateId = fieldbus.TranslationId,
                                FildbusContextKey = fieldbus.Key,
                                IsEnabled = evt == null
                            };
                            item7.IsCheckedChanged += new EventHandler(this.RisingEventItemIsCheckedChanged);
                            item8.IsCheckedChanged += new EventHandler(this.FallingEventItemIsCheckedChanged);
                            this.OutputInputRisingEventItems.Add(item7);
                            this.OutputInputFallingEventItems.Add(item8);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects the sender to be an OutputEventItem. Checking adds a falling-edge event and
        /// unchecking removes one. Both paths rebuild the item list, so the sender item is replaced
        /// by a new one afterwards.
        /// </summary>
        private void FallingEventItemIsCheckedChanged(object sender, EventArgs e)
        {
            OutputEventItem item = sender as OutputEventItem;
            if (item.IsChecked)
            {
                this.AddEvent(item.Item, false);
            }
            else
            {
                this.RemoveFallingEvent(item.Item);
            }
        }

        /// <summary>
        /// Rising counterpart of the falling handler. Adding can still fail (MaxOccurs reached,
        /// local mode nonzero, incompatible source), and the rebuild then shows the item unchecked
        /// again.
        /// </summary>
        private void RisingEventItemIsCheckedChanged(object sender, EventArgs e)
        {
            OutputEventItem item = sender as OutputEventItem;
            if (item.IsChecked)
            {
                this.AddEvent(item.Item, true);
            }
            else
            {
                this.RemoveRisingEvent(item.Item);
            }
        }

        /// <summary>
        /// Rebuilds both channel item lists from OutputSetupChannelsSet and, when a fieldbus
        /// context exists, adds one more pair for each fieldbus itself. A fieldbus event is stored
        /// in ChannelEvents with the fieldbus's ParamId as RefKey. It does nothing while
        /// ChannelsContext is null.
        /// </summary>
        private void OnChannelsContextChanged()
        {
            if (this.ChannelsContext != null)
            {
                foreach (OutputEventItem item in this.OutputChannelRisingEventItems)
                {
                    item.IsCheckedChanged -= new EventHandler(this.RisingEventItemIsCheckedChanged);
                }
                foreach (OutputEventItem item2 in this.OutputChannelFallingEventItems)
                {
                    item2.IsCheckedChanged -= new EventHandler(this.FallingEventItemIsCheckedChanged);
                }
                this.OutputChannelRisingEventItems.Clear();
                this.OutputChannelFallingEventItems.Clear();
                foreach (ISubordinateChild child in this.ChannelsContext.OutputSetupChannelsSet)
                {
                    IChannelEvtType second = this.RisingEdgeEvents.ChannelEvents.FirstOrDefault<IChannelEvtType>(s => s.RefKey == child.ParamId);
                    IChannelEvtType type2 = this.FallingEdgeEvents.ChannelEvents.FirstOrDefault<IChannelEvtType>(s => s.RefKey == child.ParamId);
                    OutputEventItem item3 = new OutputEventItem {
                        IsChecked = second != null,
                        Item = child,
                        Event = second,
                        IsEnabled = type2 == null
                    };
                    OutputEventItem item4 = new OutputEventItem {
                        IsChecked = type2 != null,
                        Item = child,
                        Event = type2,
                        IsEnabled = second == null
                    };
                    item3.IsCheckedChanged += new EventHandler(this.RisingEventItemIsCheckedChanged);
                    item4.IsCheckedChanged += new EventHandler(this.FallingEventItemIsCheckedChanged);
                    this.OutputChannelRisingEventItems.Add(item3);
                    this.OutputChannelFallingEventItems.Add(item4);
                }
                // Fieldbus entries here carry no fieldbus tags; the item's Item is the fieldbus
                // itself.
                if (this.FieldbusContext != null)
                {
                    foreach (IFieldbus fieldbus in this.FieldbusContext.AllFieldbuses)
                    {
                        IChannelEvtType type3 = this.RisingEdgeEvents.ChannelEvents.FirstOrDefault<IChannelEvtType>(s => s.RefKey == fieldbus.ParamId);
                        IChannelEvtType type5 = this.FallingEdgeEvents.ChannelEvents.FirstOrDefault<IChannelEvtType>(s => s.RefKey == fieldbus.ParamId);
                        OutputEventItem item7 = new OutputEventItem {
                            IsChecked = type3 != null,
                            Item = fieldbus,
                            Event = type3,
                            IsEnabled = type5 == null
                        };
                        OutputEventItem item8 = new OutputEventItem {
                            IsChecked = type5 != null,
                            Item = fieldbus,
                            Event = type5,
                            IsEnabled = type3 == null
                        };
                        item7.IsCheckedChanged += new EventHandler(this.RisingEventItemIsCheckedChanged);
                        item8.IsCheckedChanged += new EventHandler(this.FallingEventItemIsCheckedChanged);
                        this.OutputChannelRisingEventItems.Add(item7);
                        this.OutputChannelFallingEventItems.Add(item8);
                    }
                }
            }
        }

        private void InputsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnInputsContextChanged();
        }

        private void ChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnChannelsContextChanged();
        }

        /// <summary>
        /// Fieldbuses add entries to both the channel lists and the input lists, so both are
        /// rebuilt.
        /// </summary>
        private void FieldbusCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnChannelsContextChanged();
            this.OnInputsContextChanged();
        }

        /// <summary>
        /// True for LocalOutputType and any type derived from it.
        /// </summary>
        public bool IsLocal =>
            (this is LocalOutputType);
        /// <summary>
        /// Null is rejected; otherwise the element's local name must be outputinstance, ledinstance
        /// or remoteinput.
        /// </summary>
        protected override bool ValidateInputXml(XmlElement element) => 
            ((element != null) && ((((element.LocalName == "outputinstance") || (element.LocalName == "ledinstance")) || (element.LocalName == "remoteinput"))));
        protected override string GetXsdTypeName() => 
            "outputType";

        /// <summary>
        /// The element name reported is ledinstance, even though outputinstance and remoteinput
        /// elements are also accepted on input.
        /// </summary>
        protected override string GetElementName() => 
            "ledinstance";

        /// <summary>
        /// Mode values 2 and 3 clear all events and report the mode change; other values change
        /// nothing here. AddEvent separately refuses new events on local outputs whenever the mode
        /// is not 0.
        /// </summary>
        private void outputModeChanged(object sender, EventArgs e)
        {
            int num = (this._params["localoutputmode"] as IParam<int>).Value;
            if ((num == 2) || (num == 3))
            {
                this.ClearAllEvents(true);
            }
        }

        /// <summary>
        /// Reports the localoutputmode parameter to the base ParamChanged, passing null as the
        /// second argument; it relies on that parameter being present.
        /// </summary>
        public void OutputModeValueChanged()
        {
            base.ParamChanged(this._params["localoutputmode"] as Param, null);
        }

        /// <summary>
        /// Forwards the string from the trigger ParamSet; does nothing when nobody has subscribed.
        /// </summary>
        private void RisingTriggersParamSetUnchecked(string value)
        {
            if (this.ReRisingUnchecked != null)
            {
                this.ReRisingUnchecked(value, this);
            }
        }

        /// <summary>
        /// Plain storage with no change notification, unlike the context properties.
        /// </summary>
        public IGeneralOpModeSettingsType GeneralSettings
        {
            get => 
                this._generalSettings;
            set => 
                this._generalSettings = value;
        }

        public IResultAnalysisType ResultAnalysis
        {
            get => 
                this._resultAnalysis;
            set => 
                this._resultAnalysis = value;
        }

        /// <summary>
        /// On inner outputs, setting Key also sets PhysicalId to "Output_" plus the value, for
        /// example Key 3 gives "Output_3". That write happens with param change notification off,
        /// so it is not reported as a parameter edit. Other outputs keep their PhysicalId.
        /// </summary>
        public int Key
        {
            get => 
                this._key;
            set
            {
                this._key = value;
                if (this.IsInnerOutput)
                {
                    this.IsEnabledParamChangedNotification = false;
                    this.PhysicalId = $"Output_{value}";
                    this.IsEnabledParamChangedNotification = true;
                }
            }
        }

        /// <summary>
        /// Reads and writes the physicalid parameter. The setter raises a property change named
        /// Key, not PhysicalId.
        /// </summary>
        public string PhysicalId
        {
            get => 
                (this._params["physicalid"] as Param<string>).Value;
            set
            {
                (this._params["physicalid"] as Param<string>).Value = value;
                base.RaisePropertyChanged("Key");
            }
        }

        /// <summary>
        /// Views the risingedgeevent parameter through the interface; the as cast yields null if
        /// the parameter has another type.
        /// </summary>
        public IRisingEdgeEventType RisingEdgeEvents =>
            (this._params["risingedgeevent"] as IRisingEdgeEventType);

        public IFallingEdgeEventType FallingEdgeEvents =>
            (this._params["fallingedgeevent"] as IFallingEdgeEventType);

        /// <summary>
        /// Moves the CollectionChanged subscription to the new collection, then rebuilds the
        /// analysis items. Setting null only unsubscribes, and the rebuild then leaves the old
        /// items in place.
        /// </summary>
        public ObservableCollection<IResultAnalysisType> ResultAnalysisContext
        {
            get => 
                this._resultAnalysisContext;
            set
            {
                if (this._resultAnalysisContext != null)
                {
                    this._resultAnalysisContext.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.AnalysisCollectionChanged);
                }
                this._resultAnalysisContext = value;
                if (this._resultAnalysisContext != null)
                {
                    this._resultAnalysisContext.CollectionChanged += new NotifyCollectionChangedEventHandler(this.AnalysisCollectionChanged);
                }
                this.OnAnalysisContextChanged();
                base.RaisePropertyChanged("ResultAnalysisContext");
            }
        }

        /// <summary>
        /// Swaps the fieldbus subscription, then rebuilds both channel and input item lists, since
        /// fieldbuses appear in both.
        /// </summary>
        public IFieldbusType FieldbusContext
        {
            get => 
                this._fieldbusContext;
            set
            {
                if (this._fieldbusContext != null)
                {
                    this._fieldbusContext.CollectionChanged -= new EventHandler<NotifyCollectionChangedEventArgs>(this.FieldbusCollectionChanged);
                }
                this._fieldbusContext = value;
                if (this._fieldbusContext != null)
                {
                    this._fieldbusContext.CollectionChanged += new EventHandler<NotifyCollectionChangedEventArgs>(this.FieldbusCollectionChanged);
                }
                this.OnChannelsContextChanged();
                this.OnInputsContextChanged();
                base.RaisePropertyChanged("FieldbusContext");
            }
        }

        /// <summary>
        /// Decides whether setting Key also rewrites PhysicalId.
        /// </summary>
        public bool IsInnerOutput { get; set; }

        /// <summary>
        /// Swaps the subscription on the channel collection and rebuilds only the channel item
        /// lists.
        /// </summary>
        public IChannelType ChannelsContext
        {
            get => 
                this._channelsContext;
            set
            {
                if (this._channelsContext != null)
                {
                    this._channelsContext.CollectionChanged -= new EventHandler<NotifyCollectionChangedEventArgs>(this.ChannelsCollectionChanged);
                }
                this._channelsContext = value;
                if (this._channelsContext != null)
                {
                    this._channelsContext.CollectionChanged += new EventHandler<NotifyCollectionChangedEventArgs>(this.ChannelsCollectionChanged);
                }
                this.OnChannelsContextChanged();
                base.RaisePropertyChanged("ChannelsContext");
            }
        }

        /// <summary>
        /// Refilled in place by OnChannelsContextChanged; each index matches the same index in
        /// OutputChannelFallingEventItems.
        /// </summary>
        public ObservableCollection<OutputEventItem> OutputChannelRisingEventItems { get; set; }

        public ObservableCollection<OutputEventItem> OutputChannelFallingEventItems { get; set; }

        /// <summary>
        /// Swaps the subscription on the input collection, rebuilds the input item lists, then
        /// raises the property change.
        /// </summary>
        public ObservableCollection<IInputType> InputsContext
        {
            get => 
                this._inputsContext;
            set
            {
                if (this._inputsContext != null)
                {
                    this._inputsContext.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.InputsCollectionChanged);
                }
                this._inputsContext = value;
                if (this._inputsContext != null)
                {
                    this._inputsContext.CollectionChanged += new NotifyCollectionChangedEventHandler(this.InputsCollectionChanged);
                }
                this.OnInputsContextChanged();
                base.RaisePropertyChanged("InputsContext");
            }
        }

        /// <summary>
        /// Holds visible inputs first, then fieldbus remote outputs, in the order
        /// OnInputsContextChanged adds them.
        /// </summary>
        public ObservableCollection<OutputEventItem> OutputInputRisingEventItems { get; set; }

        public ObservableCollection<OutputEventItem> OutputInputFallingEventItems { get; set; }

        /// <summary>
        /// Refilled in place by OnAnalysisContextChanged, paired by index with
        /// OutputAnalysisRisingEventItems.
        /// </summary>
        public ObservableCollection<OutputEventItem> OutputAnalysisFallingEventItems { get; set; }

        public ObservableCollection<OutputEventItem> OutputAnalysisRisingEventItems { get; set; }

        /// <summary>
        /// Elements with the remoteinput translation id show that id; all others show PhysicalId.
        /// </summary>
        public string ItemName =>
            ((this.TranslationId == "remoteinput") ? this.TranslationId : this.PhysicalId);

        /// <summary>
        /// Removes the trigger ParamSet subscription the constructor added; context subscriptions
        /// are left as they are.
        /// </summary>
        public void Dispose()
        {
            (this.RisingEdgeEvents.InternalTrigger.Triggers as ParamSet).SetItemUnchecked -= new StringArgEventHandler(this.RisingTriggersParamSetUnchecked);
        }

        /// <summary>
        /// Adds an event for child on the chosen edge and returns true only when a new event or
        /// trigger was actually stored. Local outputs with a nonzero localoutputmode get false at
        /// once. Each type check below runs independently, so a child matching several interfaces
        /// goes through several branches. An event that already exists is refreshed (EventName and
        /// Key) rather than duplicated, and returns false.
        /// </summary>
        public bool AddEvent(object child, bool isRising)
        {
            bool result = false;
            if ((this is ILocalOutputType) && ((this._params["localoutputmode"] as IParam<int>).Value != 0))
            {
                return result;
            }
            if (child is IInputType)
            {
                IInputEvtType type;
                if (isRising)
                {
                    // The input branch casts to the concrete InputType for ParamId, Key and
                    // TranslationId.
                    type = this.RisingEdgeEvents.InputEvents.FirstOrDefault<IInputEvtType>(s => s.RefKey == (child as InputType).ParamId);
                }
                else
                {
                    type = this.FallingEdgeEvents.InputEvents.FirstOrDefault<IInputEvtType>(s => s.RefKey == (child as InputType).ParamId);
                }
                if (type == null)
                {
                    InputEventType inputEventType1 = new InputEventType(this.OwnerDocument as IExtendedXmlDocument, base._baseSchema);
                    inputEventType1.Key = (child as InputType).Key;
                    inputEventType1.EventName = (child as InputType).TranslationId;
                    inputEventType1.RefKey = (child as InputType).ParamId;
                    type = inputEventType1;
                    // A new input event is stored only while the edge's collection is below its
                    // MaxOccurs and the event is compatible with the child. Example: MaxOccurs 4
                    // with 4 rising input events means nothing is added and false is returned. The
                    // rebuild below then shows that input unchecked again.
                    if ((((isRising && ((this.RisingEdgeEvents.InputEvents as SerializableObservableCollection<IInputEvtType>).MaxOccurs > this.RisingEdgeEvents.InputEvents.Count)) || (!isRising && ((this.FallingEdgeEvents.InputEvents as SerializableObservableCollection<IInputEvtType>).MaxOccurs > this.FallingEdgeEvents.InputEvents.Count))) && (type as IReferencable).IsCompatible(child as IDomainObject)))
                    {
                        if (isRising)
                        {
                            this.AddRisingEvent(type);
                            if (this.EventAdded != null)
                            {
                                this.EventAdded(type, this);
                            }
                        }
                        else
                        {
                            this.AddFallingEvent(type);
                        }
                        result = true;
                    }
                }
                else
                {
                    type.EventName = (child as InputType).TranslationId;
                    type.Key = (child as InputType).Key;
                }
                // The list is rebuilt even when nothing was added, so items always reflect what is
                // stored.
                this.OnInputsContextChanged();
            }
            // Channel events for a plain channel; RefKey is the channel's ParamId.
            if (child is IChannel)
            {
                IChannelEvtType type2;
                if (!isRising)
                {
                    type2 = this.FallingEdgeEvents.ChannelEvents.FirstOrDefault<IChannelEvtType>(s => s.RefKey == (child as IChannel).ParamId);
                }
                else
                {
                    type2 = this.RisingEdgeEvents.ChannelEvents.FirstOrDefault<IChannelEvtType>(s => s.RefKey == (child as IChannel).ParamId);
                }
                if (type2 == null)
                {
                    ChannelEventType type1 = new ChannelEventType(this.OwnerDocument as IExtendedXmlDocument, base._baseSchema);
                    type1.Key = (child as IChannel).Key;
                    type1.EventName = (child as IChannel).TranslationId;
                    type1.RefKey = (child as IChannel).ParamId;
                    type2 = type1;
                    if ((((isRising && ((this.RisingEdgeEvents.ChannelEvents as SerializableObservableCollection<IChannelEvtType>).MaxOccurs > this.RisingEdgeEvents.ChannelEvents.Count)) || (!isRising && ((this.FallingEdgeEvents.ChannelEvents as SerializableObservableCollection<IChannelEvtType>).MaxOccurs > this.FallingEdgeEvents.ChannelEvents.Count))) && (type2 as IReferencable).IsCompatible(child as IDomainObject)))
                    {
                        if (isRising)
                        {
                            this.AddRisingEvent(type2);
                            if (this.EventAdded != null)
                            {
                                this.EventAdded(type2, this);
                            }
                        }
                        else
                        {
                            this.AddFallingEvent(type2);
                        }
                        result = true;
                    }
                }
                else
                {
                    type2.EventName = (child as IChannel).TranslationId;
                    type2.Key = (child as IChannel).Key;
                }
                this.OnChannelsContextChanged();
            }
            // A fieldbus is stored as a ChannelEventType in the same ChannelEvents collections as
            // channels, keyed by the fieldbus's ParamId.
            if (child is IFieldbus)
            {
                IChannelEvtType type3;
                if (!isRising)
                {
                    type3 = this.FallingEdgeEvents.ChannelEvents.FirstOrDefault<IChannelEvtType>(s => s.RefKey == (child as IFieldbus).ParamId);
                }
                else
                {
                    type3 = this.RisingEdgeEvents.ChannelEvents.FirstOrDefault<IChannelEvtType>(s => s.RefKey == (child as IFieldbus).ParamId);
                }
                if (type3 == null)
                {
                    ChannelEventType type1 = new ChannelEventType(this.OwnerDocument as IExtendedXmlDocument, base._baseSchema);
                    type1.Key = (child as IFieldbus).Key;
                    type1.EventName = (child as IFieldbus).TranslationId;
                    type1.RefKey = (child as IFieldbus).ParamId;
                    type3 = type1;
                    if ((((isRising && ((this.RisingEdgeEvents.ChannelEvents as SerializableObservableCollection<IChannelEvtType>).MaxOccurs > this.RisingEdgeEvents.ChannelEvents.Count)) || (!isRising && ((this.FallingEdgeEvents.ChannelEvents as SerializableObservableCollection<IChannelEvtType>).MaxOccurs > this.FallingEdgeEvents.ChannelEvents.Count))) && (type3 as IReferencable).IsCompatible(child as IDomainObject)))
                    {
                        if (isRising)
                        {
                            this.AddRisingEvent(type3);
                            if (this.EventAdded != null)
                            {
                                this.EventAdded(type3, this);
                            }
                        }
                        else
                        {
                            this.AddFallingEvent(type3);
                        }
                        result = true;
                    }
                }
                else
                {
                    type3.EventName = (child as IFieldbus).TranslationId;
                    type3.Key = (child as IFieldbus).Key;
                }
                this.OnChannelsContextChanged();
            }
            // Analysis events are stored as AnalysisEventReference objects. Their XML element name
            // comes from getEventReferenceName, which is reapplied when an existing reference is
            // refreshed.
            if (child is IEvent)
            {
                IAnalysisEvtReferenceType type5;
                if (isRising)
                {
                    type5 = this.RisingEdgeEvents.AnalysisEvents.FirstOrDefault<IAnalysisEvtReferenceType>(s => s.RefKey == (child as IParamId).ParamId);
                }
                else
                {
                    type5 = this.FallingEdgeEvents.AnalysisEvents.FirstOrDefault<IAnalysisEvtReferenceType>(s => s.RefKey == (child as IParamId).ParamId);
                }
                if (type5 == null)
                {
                    AnalysisEventReference reference1 = new AnalysisEventReference(this.OwnerDocument as IExtendedXmlDocument, base._baseSchema);
                    reference1.Key = (child as IEvent).Key;
                    reference1.EventName = (child as IEvent).TranslationId;
                    reference1.RefKey = (child as IParamId).ParamId;
                    reference1.ElementName = this.getEventReferenceName(child as IEvent);
                    type5 = reference1;
                    // This branch checks only the MaxOccurs limit; no IsCompatible check is made
                    // for analysis events.
                    if ((isRising && ((this.RisingEdgeEvents.AnalysisEvents as SerializableObservableCollection<IAnalysisEvtReferenceType>).MaxOccurs > this.RisingEdgeEvents.AnalysisEvents.Count)) || (!isRising && ((this.FallingEdgeEvents.AnalysisEvents as SerializableObservableCollection<IAnalysisEvtReferenceType>).MaxOccurs > this.FallingEdgeEvents.AnalysisEvents.Count)))
                    {
                        if (isRising)
                        {
                            this.AddRisingEvent(type5);
                            if (this.EventAdded != null)
                            {
                                this.EventAdded(type5, this);
                            }
                        }
                        else
                        {
                            this.AddFallingEvent(type5);
                        }
                        result = true;
                    }
                }
                else
                {
                    type5.EventName = (child as IEvent).TranslationId;
                    type5.Key = (child as IEvent).Key;
                    ((AnalysisEventReference) type5).ElementName = this.getEventReferenceName(child as IEvent);
                }
                this.OnAnalysisContextChanged();
            }
            // Internal triggers only apply to the rising edge: a falling request, or a trigger
            // already set, leaves the state alone and returns false. The trigger's key is looked
            // up by matching the context's TranslationId against the trigger enum's values, and
            // First throws when none matches.
            if (child is IInternalTriggerItemContext)
            {
                int itemKey = ((IParam) this.RisingEdgeEvents.InternalTrigger.Triggers).EnumSource.First<KeyValuePair<int, string>>(d => d.Value == (child as IInternalTriggerItemContext).TranslationId).Key;
                if (!Enumerable.First<IParamSetItem>((this.RisingEdgeEvents.InternalTrigger.Triggers as ParamSet).Set, s => s.Item.Key == itemKey).State)
                {
                    if (isRising)
                    {
                        Enumerable.First<IParamSetItem>((this.RisingEdgeEvents.InternalTrigger.Triggers as ParamSet).Set, s => s.Item.Key == itemKey).State = true;
                        if (this.EventAdded != null)
                        {
                            this.EventAdded(child, this);
                        }
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Picks the reference element name from the event's type. Checks run in order and the
        /// first match wins; any event matching none of them gets multiplereadevtref.
        /// </summary>
        private string getEventReferenceName(IEvent eventItem)
        {
            if (eventItem is ISuccessEvtType)
            {
                return "successevtref";
            }
            if (eventItem is IFailureEvtType)
            {
                return "failureevtref";
            }
            if (eventItem is IGoodReadEvtType)
            {
                return "goodreadevtref";
            }
            if (eventItem is INoReadEvtType)
            {
                return "noreadevtref";
            }
            if (eventItem is IMatchCodeEvtType)
            {
                return "codematchevtref";
            }
            if (eventItem is INoMatchCodeEvtType)
            {
                return "codenomatchevtref";
            }
            if (eventItem is IPartialReadEvtType)
            {
                return "partialreadevtref";
            }
            return "multiplereadevtref";
        }

        /// <summary>
        /// Adds the event to the rising collection that matches its type. It then subscribes to its
        /// param and object changes so edits inside the event surface as changes of this output,
        /// and raises an atomic change. Unlike AddEvent it does no MaxOccurs, duplicate or mode
        /// check.
        /// </summary>
        public void AddRisingEvent(IEvent eventItem)
        {
            if (eventItem is IInputEvtType)
            {
                this.RisingEdgeEvents.InputEvents.Add(eventItem as IInputEvtType);
            }
            else if (eventItem is IChannelEvtType)
            {
                this.RisingEdgeEvents.ChannelEvents.Add(eventItem as IChannelEvtType);
            }
            else if (eventItem is IAnalysisEvtReferenceType)
            {
                this.RisingEdgeEvents.AnalysisEvents.Add(eventItem as IAnalysisEvtReferenceType);
            }
            eventItem.ParamChangedEvent += new ParamChangedEventHandler(this.OnNotifyParamChanged);
            eventItem.ObjectChangedEvent += new ObjectChangedEventHandler(this.OnNotifyAtomicChange);
            base.InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Falling-edge twin of AddRisingEvent with the same subscriptions; callers that need
        /// limits go through AddEvent.
        /// </summary>
        public void AddFallingEvent(IEvent eventItem)
        {
            if (eventItem is IInputEvtType)
            {
                this.FallingEdgeEvents.InputEvents.Add(eventItem as IInputEvtType);
            }
            else if (eventItem is IChannelEvtType)
            {
                this.FallingEdgeEvents.ChannelEvents.Add(eventItem as IChannelEvtType);
            }
            else if (eventItem is IAnalysisEvtReferenceType)
            {
                this.FallingEdgeEvents.AnalysisEvents.Add(eventItem as IAnalysisEvtReferenceType);
            }
            eventItem.ParamChangedEvent += new ParamChangedEventHandler(this.OnNotifyParamChanged);
            eventItem.ObjectChangedEvent += new ObjectChangedEventHandler(this.OnNotifyAtomicChange);
            base.InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Finds the rising event whose RefKey equals child's ParamId and removes it, raising
        /// EventRemoved. It returns true whether or not anything was found. Input children are
        /// matched only when their type is InputType itself or derived from it.
        /// </summary>
        public bool RemoveRisingEvent(object child)
        {
            IEvent eventItem = null;
            if (child is InputType)
            {
                eventItem = this.RisingEdgeEvents.InputEvents.FirstOrDefault<IInputEvtType>(s => s.RefKey == (child as IParamId).ParamId);
            }
            if (child is IChannel || child is IFieldbus)
            {
                eventItem = this.RisingEdgeEvents.ChannelEvents.FirstOrDefault<IChannelEvtType>(s => s.RefKey == (child as IParamId).ParamId);
            }
            if (child is IEvent)
            {
                eventItem = this.RisingEdgeEvents.AnalysisEvents.FirstOrDefault<IAnalysisEvtReferenceType>(s => s.RefKey == (child as IParamId).ParamId);
            }
            if (eventItem != null)
            {
                this.RemoveEvent(eventItem, true);
                if (this.EventRemoved != null)
                {
                    this.EventRemoved(eventItem, this);
                }
            }
            return true;
        }

        /// <summary>
        /// Falling counterpart of RemoveRisingEvent. Children with ParamId 0 are skipped, and no
        /// EventRemoved is raised.
        /// </summary>
        public void RemoveFallingEvent(object child)
        {
            IEvent eventItem = null;
            if ((child is InputType) && ((child as IParamId).ParamId != 0))
            {
                eventItem = this.FallingEdgeEvents.InputEvents.FirstOrDefault<IInputEvtType>(s => s.RefKey == (child as IParamId).ParamId);
            }
            if ((child is IChannel || child is IFieldbus) && ((child as IParamId).ParamId != 0))
            {
                eventItem = this.FallingEdgeEvents.ChannelEvents.FirstOrDefault<IChannelEvtType>(s => s.RefKey == (child as IParamId).ParamId);
            }
            if ((child is IEvent) && ((child as IParamId).ParamId != 0))
            {
                eventItem = this.FallingEdgeEvents.AnalysisEvents.FirstOrDefault<IAnalysisEvtReferenceType>(s => s.RefKey == (child as IParamId).ParamId);
            }
            if (eventItem != null)
            {
                this.RemoveEvent(eventItem, false);
            }
        }

        /// <summary>
        /// Removes the event from the requested edge's collection for its type and rebuilds that
        /// kind's item lists. It then detaches the handlers AddRisingEvent or AddFallingEvent
        /// attached and raises an atomic change. ClearAllEvents depends on each call removing the
        /// item, so its loops can end.
        /// </summary>
        private void RemoveEvent(IEvent eventItem, bool isRising)
        {
            if (eventItem is IInputEvtType)
            {
                if (isRising)
                {
                    this.RisingEdgeEvents.InputEvents.Remove(eventItem as IInputEvtType);
                }
                else
                {
                    this.FallingEdgeEvents.InputEvents.Remove(eventItem as IInputEvtType);
                }
                this.OnInputsContextChanged();
            }
            else if (eventItem is IChannelEvtType)
            {
                if (isRising)
                {
                    this.RisingEdgeEvents.ChannelEvents.Remove(eventItem as IChannelEvtType);
                }
                else
                {
                    this.FallingEdgeEvents.ChannelEvents.Remove(eventItem as IChannelEvtType);
                }
                this.OnChannelsContextChanged();
            }
            else if (eventItem is IAnalysisEvtReferenceType)
            {
                if (isRising)
                {
                    this.RisingEdgeEvents.AnalysisEvents.Remove((IAnalysisEvtReferenceType) eventItem);
                }
                else
                {
                    this.FallingEdgeEvents.AnalysisEvents.Remove((IAnalysisEvtReferenceType) eventItem);
                }
                this.OnAnalysisContextChanged();
            }
            eventItem.ParamChangedEvent -= new ParamChangedEventHandler(this.OnNotifyParamChanged);
            eventItem.ObjectChangedEvent -= new ObjectChangedEventHandler(this.OnNotifyAtomicChange);
            base.InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Stores the given state as the base's HardcodedVisibilityState.
        /// </summary>
        public void SetVisibilityState(VisibilityState visibilityState)
        {
            base.HardcodedVisibilityState = visibilityState;
        }
    }
}
