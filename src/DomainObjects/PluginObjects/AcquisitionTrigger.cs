/*
 * Models an acquisition trigger as an XML-backed domain object whose trigger events live in four
 * parameter collections: periodic, multi-delay, input and channel. The Periodic, Delay and
 * External flags work as modes. Turning one on clears the events that do not belong to it, seeds a
 * default event where needed and switches the other flags off. Three contexts (channels, inputs,
 * fieldbuses) are watched for collection changes and rebuilt into ChannelEventItems and
 * InputEventItems. These are checkable rows that are checked when an event with a matching RefKey
 * exists. Toggling a row calls AddEvent or RemoveEvent, which update the collections, raise
 * EventAdded or EventRemoved and rebuild the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Xml.Schema;
using Common;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.HelpersExPlugin;
using BaseInterfaces;
using DomainObjects.PluginObjects.Events;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// The event collections are not fields but entries of the inherited _params dictionary, so
    /// every accessor reads or replaces the entry by key and casts it on each call.
    /// </summary>
    public sealed class AcquisitionTrigger : DomainObjectBase, ITriggerType, IDomainObject, ICopyPasteBase, IXPath, BaseInterfaces.IDomainObjectBase, IParamTool<string, object>, IEnumerable, INotifyPropertyChanged, IEquatable<BaseInterfaces.IDomainObjectBase>, IAtomicChangeNotificatorObject, IParamChangedNotificatorObject, IUserVisibilityItem, ICloneable, IEquatable<IDomainObject>, IParamountChild, ITreeItem
    {
        private IChannelType _channelsContext;
        private ObservableCollection<IInputType> _inputsContext;
        private IFieldbusType _fieldbusesContext;
        /// <summary>
        /// Upper bound of the inner delay parameter, read once at construction. It is kept because
        /// IsInnerDelayChecked sets that parameter's MaxValue to 0 when unchecked and needs this
        /// value to restore the range when checked again.
        /// </summary>
        private readonly int _maxInnerDelayValue;

        /// <summary>
        /// IsEnabled starts true and both row collections start empty; rows are filled only once
        /// the contexts are assigned. The delay parameter key depends on IsNewTriggerHndSchema, and
        /// if the chosen entry is missing or not an IParam&lt;int&gt;, the as-cast yields null and
        /// reading MaxValue throws.
        /// </summary>
        public AcquisitionTrigger(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            IsEnabled = true;
            ChannelEventItems = new ObservableCollection<OutputEventItem>();
            InputEventItems = new ObservableCollection<OutputEventItem>();
            if (IsNewTriggerHndSchema)
            {
                _maxInnerDelayValue = (int)(_params["delayvalueoninternaltrigger"] as IParam<int>).MaxValue;
            }
            else
            {
                _maxInnerDelayValue = (int)(_params["internaltriggerdelay"] as IParam<int>).MaxValue;
            }
        }

        private bool _isInnerDelayChecked;
        /// <summary>
        /// Switches the allowed range of the inner delay parameter and clamps its value into it.
        /// Checked gives 1 to _maxInnerDelayValue and unchecked pins it to 0 to 0. Example with a
        /// maximum of 1000: a value of 0 becomes 1 on checking, and a value of 250 becomes 0 on
        /// unchecking. The backing field is set first and is not derived from the parameter.
        /// </summary>
        public bool IsInnerDelayChecked 
        {
            get { return _isInnerDelayChecked; }
            set
            {
                _isInnerDelayChecked = value;
                // Both branches do the same work and differ only in the parameter key, chosen by
                // the same schema test the constructor uses.
                if (IsNewTriggerHndSchema)
                {
                    if (value)
                    {
                        (_params["delayvalueoninternaltrigger"] as Param<int>).MinValue = 1;
                        (_params["delayvalueoninternaltrigger"] as Param<int>).MaxValue = _maxInnerDelayValue;
                        // Only the bound that moved is enforced: after checking, a value below the
                        // new minimum of 1 is raised to 1.
                        if ((_params["delayvalueoninternaltrigger"] as Param<int>).Value < (_params["delayvalueoninternaltrigger"] as IParam<int>).MinValue)
                        {
                            (_params["delayvalueoninternaltrigger"] as Param<int>).Value = (int)(_params["delayvalueoninternaltrigger"] as IParam<int>).MinValue;
                        }
                    }
                    else
                    {
                        (_params["delayvalueoninternaltrigger"] as Param<int>).MinValue = 0;
                        (_params["delayvalueoninternaltrigger"] as Param<int>).MaxValue = 0;
                        // After unchecking, any positive value is lowered to 0, so an unchecked
                        // trigger keeps no leftover delay.
                        if ((_params["delayvalueoninternaltrigger"] as Param<int>).Value > (_params["delayvalueoninternaltrigger"] as IParam<int>).MaxValue)
                        {
                            (_params["delayvalueoninternaltrigger"] as Param<int>).Value = (int)(_params["delayvalueoninternaltrigger"] as IParam<int>).MaxValue;
                        }
                    }
                }
                else
                {
                    if (value)
                    {
                        (_params["internaltriggerdelay"] as Param<int>).MinValue = 1;
                        (_params["internaltriggerdelay"] as Param<int>).MaxValue = _maxInnerDelayValue;
                        if ((_params["internaltriggerdelay"] as Param<int>).Value < (_params["internaltriggerdelay"] as IParam<int>).MinValue)
                        {
                            (_params["internaltriggerdelay"] as Param<int>).Value = (int)(_params["internaltriggerdelay"] as IParam<int>).MinValue;
                        }
                    }
                    else
                    {
                        (_params["internaltriggerdelay"] as Param<int>).MinValue = 0;
                        (_params["internaltriggerdelay"] as Param<int>).MaxValue = 0;
                        if ((_params["internaltriggerdelay"] as Param<int>).Value > (_params["internaltriggerdelay"] as IParam<int>).MaxValue)
                        {
                            (_params["internaltriggerdelay"] as Param<int>).Value = (int)(_params["internaltriggerdelay"] as IParam<int>).MaxValue;
                        }
                    }
                }
                RaisePropertyChanged("IsInnerDelayChecked");
            }
        }
        
        private bool _isEnabled;
        /// <summary>
        /// Plain backing field that raises change notification on every set, even when the value
        /// does not change.
        /// </summary>
        public override bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }
        
        /// <summary>
        /// Read-only mirror of External; the External setter announces this property alongside its
        /// own so bound views update together.
        /// </summary>
        public bool AreConnectionsVisible 
        {
            get { return External; }
        }

        /// <summary>
        /// Rebuilds both row lists, because fieldbuses feed both: fieldbuses themselves go into
        /// ChannelEventItems and their remote outputs into InputEventItems.
        /// </summary>
        public IFieldbusType FieldbusesContext 
        {
            get { return _fieldbusesContext; }
            set 
            {
                // Detaching from the previous collection before replacing it stops a discarded
                // context from rebuilding this trigger's rows.
                if (_fieldbusesContext != null)
                {
                    _fieldbusesContext.CollectionChanged -= FieldbusesCollectionChanged;
                }
                _fieldbusesContext = value;
                if (_fieldbusesContext != null)
                {
                    _fieldbusesContext.CollectionChanged += FieldbusesCollectionChanged;
                }
                OnInputsContextChanged();
                OnChannelsContextChanged();
                RaisePropertyChanged("FieldbusesContext");
            }
        }

        /// <summary>
        /// Rebuilds both row lists from the current contexts and events without replacing any
        /// context; a list whose required contexts are null is left as it is.
        /// </summary>
        public void RefreshContexts()
        {
            OnChannelsContextChanged();
            OnInputsContextChanged();
        }

        private void FieldbusesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnInputsContextChanged();           
            OnChannelsContextChanged();           
        }
        
        /// <summary>
        /// Only the channel rows depend on this context, so only they are rebuilt, and they stay
        /// unbuilt while FieldbusesContext is null.
        /// </summary>
        public IChannelType ChannelsContext
        {
            get { return _channelsContext; }
            set 
            {
                if (_channelsContext != null)
                {
                    _channelsContext.CollectionChanged -= ChannelsCollectionChanged;
                }
                _channelsContext = value;
                if (_channelsContext != null)
                {
                    _channelsContext.CollectionChanged += ChannelsCollectionChanged;
                }
                OnChannelsContextChanged();
                RaisePropertyChanged("ChannelsContext");
            }
        }
        
        /// <summary>
        /// Only the input rows are rebuilt here; like the channel rows, they also need
        /// FieldbusesContext to be set.
        /// </summary>
        public ObservableCollection<IInputType> InputsContext 
        {
            get { return _inputsContext; }
            set 
            {
                if (_inputsContext != null)
                {
                    _inputsContext.CollectionChanged -= InputsCollectionChanged;
                }
                _inputsContext = value;
                if (_inputsContext != null)
                {
                    _inputsContext.CollectionChanged += InputsCollectionChanged;
                }
                OnInputsContextChanged();
                RaisePropertyChanged("InputsContext");
            }
        }

        /// <summary>
        /// Filled in place by OnChannelsContextChanged and OnInputsContextChanged, with each row's
        /// IsCheckedChanged wired to EventItemIsCheckedChanged.
        /// </summary>
        public ObservableCollection<OutputEventItem> ChannelEventItems { get; set; }
        public ObservableCollection<OutputEventItem> InputEventItems { get; set; }
        /// <summary>
        /// Stored in _params under periodicevt, and the getter casts on each call. A replaced entry
        /// is therefore seen at once by AddEvent, RemoveEvent and the mode setters.
        /// </summary>
        public ObservableCollection<IPeriodicEvtType> PeriodicEvents
        {
            get { return (ObservableCollection<IPeriodicEvtType>)_params["periodicevt"]; }
            set
            {
                 _params["periodicevt"] = value;
                 RaisePropertyChanged("PeriodicEvents");
            }
        }

        /// <summary>
        /// The presence of the delayedexttriggersendtype parameter selects the inner delay key:
        /// delayvalueoninternaltrigger when present, internaltriggerdelay otherwise.
        /// </summary>
        public bool IsNewTriggerHndSchema
        {
            get { return _params.ContainsKey("delayedexttriggersendtype"); }
        }


        public ObservableCollection<IMultiDelayEvtType> MultiDelayEvents
        {
            get { return (ObservableCollection<IMultiDelayEvtType>) _params["multidelayevt"]; }
            set
            {
                _params["multidelayevt"] = value;
                RaisePropertyChanged("MultiDelayEvents");
            }
        }
        /// <summary>
        /// The getter casts to the concrete SerializableObservableCollection, whose MaxOccurs
        /// AddEvent(object) reads to limit how many input events exist.
        /// </summary>
        public ISerializableObservableCollection<IInputEvtType> InputEvents
        {
            get { return (SerializableObservableCollection<IInputEvtType>)_params["inputevt"]; }
            set
            {
                _params["inputevt"] = value;
                RaisePropertyChanged("InputEvents");
            }
        }
        public ISerializableObservableCollection<IChannelEvtType> ChannelEvents
        {
            get { return (SerializableObservableCollection<IChannelEvtType>)_params["channelevt"]; }
            set
            {
                _params["channelevt"] = value;
                RaisePropertyChanged("ChannelEvents");
            }
        }
       
        /// <summary>
        /// EventAdded is raised only from AddEvent(object), after a new input or channel event is
        /// accepted. EventRemoved is raised only from RemoveEvent(IEvent) for input and channel
        /// events, so periodic and multi-delay changes raise neither. Both pass the event first and
        /// this trigger second.
        /// </summary>
        public event EventEventHandler EventAdded;
        public event EventEventHandler EventRemoved;

        public string ItemName
        {
            get
            {
                // Returns the class name, so renaming the class changes this value.
                return typeof(AcquisitionTrigger).Name;
            }
        }

        private bool _periodic;
        /// <summary>
        /// Only a change to true does work; setting false just stores the flag and notifies. This
        /// asymmetry keeps the mutual calls between Periodic, Delay and External from recursing:
        /// each turns the others off, and turning off has no side effects.
        /// </summary>
        public bool Periodic
        {
            get { return _periodic; }
            set
            {
                if (_periodic != value)
                {
                    _periodic = value;
                    if (value)
                    {
                        // Notification stays off while events are removed and added one by one. It
                        // is switched back on before a single atomic change event that covers the
                        // whole batch.
                        IsEnabledParamChangedNotification = false;
                        while (ChannelEvents.Any()) RemoveEvent(ChannelEvents.First());
                        while (InputEvents.Any()) RemoveEvent(InputEvents.First());
                        while (MultiDelayEvents.Any()) RemoveEvent(MultiDelayEvents.First());

                        // Rows are rebuilt after the clearing so every channel and input row shows
                        // unchecked.
                        OnChannelsContextChanged();
                        OnInputsContextChanged();

                        // A periodic trigger always ends with at least one periodic event: an
                        // existing one is kept, otherwise a new one is created for the same
                        // document and schema.
                        if (!PeriodicEvents.Any())
                        {
                            AddEvent(new PeriodicEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema));
                        }
                        // _periodic is already true here, so Delay and External only clear their
                        // flags and notify, without touching events.
                        Delay = false;
                        External = false;

                        IsEnabledParamChangedNotification = true;
                        InvokeAtomicChangeEvent(false, false);
                    }
                    RaisePropertyChanged("Periodic");
                }
            }
        }
        private bool _delay;
        public bool Delay
        {
            get { return _delay; }
            set
            {
                if (_delay != value)
                {
                    _delay = value;
                    if (value)
                    {
                        // Same batching as in Periodic: notification off during the removals and
                        // the seeding, then one atomic change event.
                        IsEnabledParamChangedNotification = false;
                        while (ChannelEvents.Any()) RemoveEvent(ChannelEvents.First());
                        while (InputEvents.Any()) RemoveEvent(InputEvents.First());
                        while (PeriodicEvents.Any()) RemoveEvent(PeriodicEvents.First());

                        OnChannelsContextChanged();
                        OnInputsContextChanged();

                        // Keeps an existing multi-delay event or creates one, so a delay trigger
                        // never ends up with none.
                        if (!MultiDelayEvents.Any())
                        {
                            AddEvent(new MultiDelayEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema));
                        }
                        // Both setters see value false and only clear their flags, so nothing
                        // recurses back into Delay.
                        External = false;
                        Periodic = false;

                        IsEnabledParamChangedNotification = true;
                        InvokeAtomicChangeEvent(false, false);
                    }
                    RaisePropertyChanged("Delay");
                }
            }
        }
        private bool _external;
        /// <summary>
        /// This setter also does its clearing work when true is assigned while already true. A
        /// repeated true removes multi-delay and periodic events added in between and resets the
        /// other flags. That repeat path does not seed an input event or raise property changes.
        /// Existing input and channel events are never removed here.
        /// </summary>
        public bool External
        {
            get { return _external; }
            set
            {
                if (_external != value)
                {
                    _external = value;
                    if (value)
                    {
                        IsEnabledParamChangedNotification = false;
                        while (MultiDelayEvents.Any()) RemoveEvent(MultiDelayEvents.First());
                        while (PeriodicEvents.Any()) RemoveEvent(PeriodicEvents.First());

                        // Delay and Periodic are cleared before the first input is seeded; going
                        // false, their setters only store the flag.
                        Delay = false;
                        Periodic = false;
                        // The object cast selects AddEvent(object), which creates an
                        // InputEventType only when the item is an InputType and IsContinuousMode
                        // is false. MaxOccurs and IsCompatible must also allow it. With no inputs,
                        // no event is seeded.
                        if (InputsContext != null && InputsContext.Any())
                        {
                            AddEvent((object)InputsContext.First());
                        }
                        OnChannelsContextChanged();
                        OnInputsContextChanged();
                        IsEnabledParamChangedNotification = true;
                        InvokeAtomicChangeEvent(false, false);
                    }
                    // AreConnectionsVisible follows External, so both are announced together.
                    RaisePropertyChanged("AreConnectionsVisible");
                    RaisePropertyChanged("External");
                }
                else if (value == true)
                {
                    IsEnabledParamChangedNotification = false;
                    while (MultiDelayEvents.Any()) RemoveEvent(MultiDelayEvents.First());
                    while (PeriodicEvents.Any()) RemoveEvent(PeriodicEvents.First());
                    Delay = false;
                    Periodic = false;
                    OnChannelsContextChanged();
                    OnInputsContextChanged();
                    IsEnabledParamChangedNotification = true;
                    InvokeAtomicChangeEvent(false, false);
                }
                else
                {
                    RaisePropertyChanged("AreConnectionsVisible");
                    RaisePropertyChanged("External");
                }
            }
        }

        /// <summary>
        /// Rebuilds ChannelEventItems from scratch: one row per channel in ReadingPhaseChannelsSet,
        /// then one per fieldbus. A row is checked when ChannelEvents holds an event whose RefKey
        /// equals the item's ParamId. If either context is null, the existing rows are left
        /// untouched.
        /// </summary>
        private void OnChannelsContextChanged()
        {
            if (ChannelsContext == null || FieldbusesContext == null)
            {
                return;
            }
            // Old rows are detached first, so a discarded row that is still referenced elsewhere
            // can no longer add or remove events.
            foreach (var eventItem in ChannelEventItems)
            {
                eventItem.IsCheckedChanged -= EventItemIsCheckedChanged;
            }
            ChannelEventItems.Clear();
            var contextChannels = ChannelsContext.ReadingPhaseChannelsSet;
            foreach (var channel in contextChannels)
            {
                var eventItem = ChannelEvents.FirstOrDefault(s => s.RefKey == channel.ParamId);
                // IsChecked is set in the initializer before the handler is attached, so building
                // a row never calls AddEvent or RemoveEvent.
                var item = new OutputEventItem
                    {
                        IsChecked = eventItem != null,
                        Item = channel,
                        Event = eventItem
                    };
                item.IsCheckedChanged += EventItemIsCheckedChanged;
                ChannelEventItems.Add(item);
            }
            // Fieldbuses share ChannelEvents with channels and use the same RefKey-to-ParamId
            // match.
            foreach (var fieldbus in FieldbusesContext.AllFieldbuses)
            {
                var eventItem = ChannelEvents.FirstOrDefault(s => s.RefKey == fieldbus.ParamId);
                var item = new OutputEventItem
                {
                    IsChecked = eventItem != null,
                    Item = fieldbus,
                    Event = eventItem
                };
                item.IsCheckedChanged += EventItemIsCheckedChanged;
                ChannelEventItems.Add(item);
            }
        }

        /// <summary>
        /// Turns a row toggle into an add or remove for the item the row wraps. The result of
        /// AddEvent is ignored here; the row's checked state is corrected only by the rebuild the
        /// called method performs.
        /// </summary>
        private void EventItemIsCheckedChanged(object sender, EventArgs e)
        {
            var outputEventItem = sender as OutputEventItem;
            if (outputEventItem.IsChecked)
                AddEvent(outputEventItem.Item);
            else
                RemoveEvent(outputEventItem.Item);
        }

        /// <summary>
        /// Returns copies in a fixed order: periodic, multi-delay, input, channel. The
        /// ObservableCollection constructor copies the items, so changing the result does not
        /// change this trigger.
        /// </summary>
        public ObservableCollection<ObservableCollection<IEvent>> GetEventsCollections()
        {
            return new ObservableCollection<ObservableCollection<IEvent>>
                {
                    new ObservableCollection<IEvent>(PeriodicEvents),
                    new ObservableCollection<IEvent>(MultiDelayEvents), 
                    new ObservableCollection<IEvent>(InputEvents),
                    new ObservableCollection<IEvent>(ChannelEvents)
                };
        }

        /// <summary>
        /// Files the event into the first collection whose interface it matches, tested in the
        /// order periodic, multi-delay, input, channel. It then subscribes to the event's change
        /// events so edits inside it reach this trigger. There is no duplicate check: the same
        /// event added twice is stored and subscribed twice. For that reason AddEvent(object) looks
        /// up an existing RefKey first.
        /// </summary>
        public void AddEvent(IEvent eventItem)
        {
            {
                if (eventItem is IPeriodicEvtType)
                {
                    PeriodicEvents.Add(eventItem as IPeriodicEvtType);
                }
                else if (eventItem is IMultiDelayEvtType)
                {
                    MultiDelayEvents.Add(eventItem as IMultiDelayEvtType);
                }
                else if (eventItem is IInputEvtType)
                {
                    InputEvents.Add(eventItem as IInputEvtType);
                }
                else if (eventItem is IChannelEvtType)
                {
                    ChannelEvents.Add(eventItem as IChannelEvtType);
                }
                eventItem.ParamChangedEvent += OnNotifyParamChanged;
                eventItem.ObjectChangedEvent += OnNotifyAtomicChange;
                InvokeAtomicChangeEvent(false, false);
            }
        }

        /// <summary>
        /// Mirrors AddEvent(IEvent). EventRemoved fires for input and channel events after the
        /// Remove call, whether or not the event was present. Detaching handlers that were never
        /// attached has no effect in C#.
        /// </summary>
        public void RemoveEvent(IEvent eventItem)
        {
            if (eventItem is IPeriodicEvtType)
            {
                PeriodicEvents.Remove(eventItem as IPeriodicEvtType);
            }
            else if (eventItem is IMultiDelayEvtType)
            {
                MultiDelayEvents.Remove(eventItem as IMultiDelayEvtType);
            }
            else if (eventItem is IInputEvtType)
            {
                InputEvents.Remove(eventItem as IInputEvtType);
                if (EventRemoved != null)
                    EventRemoved(eventItem, this);
            }
            else if (eventItem is IChannelEvtType)
            {
                ChannelEvents.Remove(eventItem as IChannelEvtType);
                if (EventRemoved != null)
                    EventRemoved(eventItem, this);
            }
            eventItem.ParamChangedEvent -= OnNotifyParamChanged;
            eventItem.ObjectChangedEvent -= OnNotifyAtomicChange;
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Fixed schema type name returned to the base class for this object; it is paired with the
        /// element name below.
        /// </summary>
        protected override string GetXsdTypeName()
        {
            return "triggerType";
        }
       
        protected override string GetElementName()
        {
            return "acquisitiontrigger";
        }

        /// <summary>
        /// Reads the parent node through the ".." XPath and returns false when there is none or it
        /// is not an OperatingMode. It returns true when the operating mode type is TriggerMode and
        /// one-shot is not selected. In that case AddEvent(object) adds nothing.
        /// </summary>
        private bool IsContinuousMode()
        {
            var operatingMode = SelectSingleNode("..") as OperatingMode;
            if (operatingMode == null)
            {
                return false;
            }
            return operatingMode.GeneralSettings.OpModeType == (int)EnumOpModeType.TriggerMode
                   && !operatingMode.IsOneShotSelected;
        }
        /// <summary>
        /// Ensures an event exists for a domain item, matched by RefKey equal to the item's
        /// ParamId. A missing event is added only while the collection is below MaxOccurs and the
        /// new event reports the item compatible; then EventAdded fires and the result is true. An
        /// existing event only has its EventName and Key refreshed from the item, and the result is
        /// false.
        /// </summary>
        public bool AddEvent(object child)
        {
            if (IsContinuousMode())
            {
                return false;
            }

            var added = false;
            // The input branch returns at once. The channel and fieldbus checks are separate ifs,
            // so an item that is both an IChannel and an IFieldbus goes through both.
            if(child is InputType)
            {
                var inputEvent = InputEvents.FirstOrDefault(s => s.RefKey == (child as InputType).ParamId);
                if (inputEvent == null)
                {
                    // For inputs, Key is set to InputType.Key, the same as when an existing
                    // event is refreshed below.
                    inputEvent = new InputEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                        {
                            Key = (child as InputType).Key,
                            EventName = (child as InputType).TranslationId,
                            RefKey = (child as InputType).ParamId
                        };
                    // Strictly greater: with MaxOccurs 2 and one event present the add goes ahead,
                    // with two present it does not, and the new event object is dropped.
                    if ((InputEvents as SerializableObservableCollection<IInputEvtType>).MaxOccurs > InputEvents.Count
                        && (inputEvent as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        AddEvent(inputEvent);
                        if (EventAdded != null)
                            EventAdded(inputEvent, this);
                        added = true;
                    }
                }
                else
                {
                    inputEvent.EventName = (child as InputType).TranslationId;
                    inputEvent.Key = (child as InputType).Key;
                }
                // Rows are rebuilt in every outcome, so the item's row shows the current checked
                // state and the refreshed name.
                OnInputsContextChanged();
                return added;
            }
            if (child is IChannel)
            {
                var channelEvent = ChannelEvents.FirstOrDefault(s => s.RefKey == (child as IChannel).ParamId);
                if (channelEvent == null)
                {
                    channelEvent = new ChannelEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                        {
                            Key = (child as IChannel).Key,
                            EventName = (child as IChannel).TranslationId,
                            RefKey = (child as IChannel).ParamId
                        };
                    // Same MaxOccurs and compatibility gate as for inputs, applied to
                    // ChannelEvents, which channels and fieldbuses share.
                    if ((ChannelEvents as SerializableObservableCollection<IChannelEvtType>).MaxOccurs > ChannelEvents.Count
                        && (channelEvent as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        AddEvent(channelEvent);
                        if (EventAdded != null)
                            EventAdded(channelEvent, this);
                        added = true;
                    }
                }
                else
                {
                    channelEvent.EventName = (child as IChannel).TranslationId;
                    channelEvent.Key = (child as IChannel).Key;
                }
                OnChannelsContextChanged();
            }
            if (child is IFieldbus)
            {
                var channelEvent = ChannelEvents.FirstOrDefault(s => s.RefKey == (child as IFieldbus).ParamId);
                if (channelEvent == null)
                {
                    channelEvent = new ChannelEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                    {
                        Key = (child as IFieldbus).Key,
                        EventName = (child as IFieldbus).TranslationId,
                        RefKey = (child as IFieldbus).ParamId
                    };
                    if ((ChannelEvents as SerializableObservableCollection<IChannelEvtType>).MaxOccurs > ChannelEvents.Count
                        && (channelEvent as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        AddEvent(channelEvent);
                        if (EventAdded != null)
                            EventAdded(channelEvent, this);
                        added = true;
                    }
                }
                else
                {
                    channelEvent.EventName = (child as IFieldbus).TranslationId;
                    channelEvent.Key = (child as IFieldbus).Key;
                }
                OnChannelsContextChanged();
            }
            return added;
        }

        /// <summary>
        /// Removes the event tied to the item by RefKey, if one exists. Input rows are rebuilt
        /// whether or not an event was found; channel rows are rebuilt only when one was removed.
        /// Any other kind of object changes nothing.
        /// </summary>
        public void RemoveEvent(object child)
        {
            if (child is InputType)
            {
                var inputEvent = InputEvents.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                if (inputEvent != null)
                {
                    RemoveEvent(inputEvent);
                }
                OnInputsContextChanged();
            }

            if (child is IChannel || child is IFieldbus)
            {
                var channelEvent = ChannelEvents.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                if (channelEvent != null)
                {
                    RemoveEvent(channelEvent);
                    OnChannelsContextChanged();
                }
                return;
            }
        }

        /// <summary>
        /// Any add, remove, move or reset in the watched inputs collection rebuilds the input rows;
        /// ChannelsCollectionChanged does the same for channels.
        /// </summary>
        private void InputsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnInputsContextChanged();
        }

        private void ChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnChannelsContextChanged();
        }

        /// <summary>
        /// Rebuilds InputEventItems in the same way OnChannelsContextChanged rebuilds channel rows.
        /// Input rows come first, then rows for every remote output of every fieldbus. A row is
        /// checked when InputEvents has an event whose RefKey equals the item's ParamId. It needs
        /// both InputsContext and FieldbusesContext and leaves the old rows if either is null.
        /// </summary>
        private void OnInputsContextChanged()
        {
            if (InputsContext == null || FieldbusesContext == null)
            {
                return;
            }
            foreach (var eventItem in InputEventItems)
            {
                eventItem.IsCheckedChanged -= EventItemIsCheckedChanged;
            }
            InputEventItems.Clear();
            foreach (var input in InputsContext)
            {
                // Inputs whose VisibilityState is Not_visible get no row, though an event already
                // referencing them stays in InputEvents.
                if (input.VisibilityState == VisibilityState.Not_visible)
                {
                    continue;
                }
                var eventItem = InputEvents.FirstOrDefault(s => s.RefKey == input.ParamId);
                var item = new OutputEventItem
                { 
                    IsChecked = eventItem != null, 
                    Item = input, 
                    Event = eventItem 
                };
                item.IsCheckedChanged += EventItemIsCheckedChanged;
                InputEventItems.Add(item);
            }

            // Remote output rows also carry the owning fieldbus's TranslationId and Key, which
            // input rows leave unset.
            foreach (var fieldbus in FieldbusesContext.AllFieldbuses)
            {
                foreach (var remoteOutput in fieldbus.RemoteOutputs)
                {
                    var eventItem = InputEvents.FirstOrDefault(s => s.RefKey == remoteOutput.ParamId);
                    var item = new OutputEventItem
                    {
                        IsChecked = eventItem != null,
                        Item = remoteOutput,
                        Event = eventItem,
                        FildbusContextTranslateId = fieldbus.TranslationId,
                        FildbusContextKey = fieldbus.Key
                    };
                    item.IsCheckedChanged += EventItemIsCheckedChanged;
                    InputEventItems.Add(item);
                }
            }

        }
    }
}
