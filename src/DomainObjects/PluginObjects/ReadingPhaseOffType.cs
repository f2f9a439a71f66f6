/*
 * Keeps the event lists of a reading phase-off element in step with checkable item lists built
 * from the current inputs, channels and fieldbuses; the lists are stored in the base parameter
 * table under schema names. Assigning ChannelsContext, InputsContext or FieldbusesContext, or any
 * change in those collections, rebuilds ChannelEventItems or InputEventItems, but only once
 * FieldbusesContext is also set. Toggling an item's IsChecked passes its Item to AddEvent(object)
 * or RemoveEvent(object). These find or create the matching event and hand it to AddEvent(IEvent)
 * or RemoveEvent(IEvent), which update the typed collection, wire or unwire its handlers and raise
 * an atomic change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Collections.Specialized;
using System.Xml.Schema;
using System.Collections.ObjectModel;
using DomainObjects.Base;
using Common.Interfaces.DomainObjects;
using Common.Helpers;
using Common.Interfaces.Job.Base;
using Common.Enums;

namespace DomainObjects.PluginObjects
{
    public class ReadingPhaseOffType : DomainObjectBase, ITreeItem, IPhaseOffType, IEnumerable
    {
        #region Child events

        /// <summary>
        /// Maps a model object to an event and returns true only when something new was enabled: an
        /// input or channel event actually added, or an internal trigger switched on. Inputs,
        /// channels and fieldbuses are matched to existing events by RefKey == ParamId. A hit only
        /// refreshes the event's name and key and returns false.
        /// </summary>
        public bool AddEvent(Object child)
        {
            bool isEventAdded = false;

            // The input branch returns at its end, so an input never reaches the channel, fieldbus
            // or trigger tests below. The channel and fieldbus branches do not return and fall
            // through to the following type tests.
            if (child is InputType)
            {
                var searchedEvent = this.InputEvents.FirstOrDefault(s => s.RefKey == (child as InputType).ParamId);

                if (searchedEvent == null)
                {
                    // Key is set from the input's Key, the same as in the update branch below.
                    searchedEvent = new DomainObjects.PluginObjects.Events.InputEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                    {
                        Key = (child as InputType).Key,
                        EventName = (child as InputType).TranslationId,
                        RefKey = (child as InputType).ParamId
                    };

                    // An event is added only while the collection is below its MaxOccurs limit and
                    // the new event accepts the child as compatible. With MaxOccurs 4 and three
                    // input events, 4 > 3 lets a fourth in. At four events the check fails,
                    // nothing is added and false is returned, though the list is still rebuilt.
                    if ((this.InputEvents as SerializableObservableCollection<IInputEvtType>).MaxOccurs > this.InputEvents.Count &&
                        (searchedEvent as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        // Going through AddEvent(IEvent) attaches the event's change handlers and
                        // raises an atomic change. EventAdded is raised afterwards, once the event
                        // is already in the collection.
                        this.AddEvent(searchedEvent as IEvent);
                        if (EventAdded != null)
                        {
                            EventAdded(searchedEvent, this);
                        }
                        isEventAdded = true;
                    }
                }
                else
                {
                    searchedEvent.EventName = (child as InputType).TranslationId;
                    searchedEvent.Key = (child as InputType).Key;
                }

                // Rebuilds InputEventItems so each item's IsChecked and Event reflect the list
                // just changed.
                OnInputsContextChanged();
                return isEventAdded;
            }

            if (child is IChannel)
            {
                // Channel and fieldbus events share ChannelEvents, so a channel and a fieldbus
                // with the same ParamId resolve to the same event.
                var searchedEvent = this.ChannelEvents.FirstOrDefault(s => s.RefKey == (child as IChannel).ParamId);

                if (searchedEvent == null)
                {
                    searchedEvent = new DomainObjects.PluginObjects.Events.ChannelEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                    {
                        Key = (child as IChannel).Key,
                        EventName = (child as IChannel).TranslationId,
                        RefKey = (child as IChannel).ParamId
                    };

                    if ((this.ChannelEvents as SerializableObservableCollection<IChannelEvtType>).MaxOccurs > this.ChannelEvents.Count &&
                        (searchedEvent as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        this.AddEvent(searchedEvent as IEvent);
                        if (EventAdded != null)
                        {
                            EventAdded(searchedEvent, this);
                        }
                        isEventAdded = true;
                    }
                }
                else
                {
                    searchedEvent.EventName = (child as IChannel).TranslationId;
                    searchedEvent.Key = (child as IChannel).Key;
                }

                OnChannelsContextChanged();
            }

            if (child is IFieldbus)
            {
                // Fieldbuses are handled like channels: their events are stored in ChannelEvents
                // and limited by the same MaxOccurs, and the channel-side items are rebuilt
                // afterwards.
                var searchedEvent = this.ChannelEvents.FirstOrDefault(s => s.RefKey == (child as IFieldbus).ParamId);

                if (searchedEvent == null)
                {
                    searchedEvent = new DomainObjects.PluginObjects.Events.ChannelEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                    {
                        Key = (child as IFieldbus).Key,
                        EventName = (child as IFieldbus).TranslationId,
                        RefKey = (child as IFieldbus).ParamId
                    };

                    if ((this.ChannelEvents as SerializableObservableCollection<IChannelEvtType>).MaxOccurs > this.ChannelEvents.Count &&
                        (searchedEvent as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        this.AddEvent(searchedEvent as IEvent);
                        if (EventAdded != null)
                        {
                            EventAdded(searchedEvent, this);
                        }
                        isEventAdded = true;
                    }
                }
                else
                {
                    searchedEvent.EventName = (child as IFieldbus).TranslationId;
                    searchedEvent.Key = (child as IFieldbus).Key;
                }

                OnChannelsContextChanged();
            }

            if (child is Helpers.InternalTriggerItemContext)
            {
                // Internal triggers are not events. Each entry of the trigger ParamSet is matched
                // by comparing its Item.Value with the context's TranslationId. If the trigger is
                // already on, or nothing matches, isEventAdded stays false.
                var searchedTrigger = (this.InternalTrigger.Triggers as ParamSet).Set.FirstOrDefault(s => s.Item.Value == (child as IInternalTriggerItemContext).TranslationId);

                if (searchedTrigger != null && searchedTrigger.State == false)
                {
                    searchedTrigger.State = true;
                    isEventAdded = true;
                }
            }

            return isEventAdded;
        }

        /// <summary>
        /// Reverses AddEvent(object), but none of its branches returns early. For a trigger only
        /// its State is cleared; the entry stays in the set.
        /// </summary>
        public void RemoveEvent(object child)
        {
            if (child is InputType)
            {
                // searchedEvent may be null when no event references this input. Only a found
                // event is removed, and the input list is rebuilt in
                // every case.
                var searchedEvent = this.InputEvents.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                if (searchedEvent != null)
                {
                    this.RemoveEvent(searchedEvent as IEvent);
                }
                OnInputsContextChanged();
            }

            if (child is IChannel || child is IFieldbus)
            {
                // Channels and fieldbuses are both looked up in ChannelEvents by ParamId. The
                // channel item lists are rebuilt only when an event was found and removed.
                var searchedEvent = this.ChannelEvents.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                if (searchedEvent != null)
                {
                    this.RemoveEvent(searchedEvent as IEvent);
                    OnChannelsContextChanged();
                }
            }

            if (child is Helpers.InternalTriggerItemContext)
            {
                var searchedTrigger = (this.InternalTrigger.Triggers as ParamSet).Set.FirstOrDefault(s => s.Item.Value == (child as IInternalTriggerItemContext).TranslationId);

                if (searchedTrigger != null)
                {
                    searchedTrigger.State = false;
                }
            }
        }

        #endregion Child events

        #region Members

        /// <summary>
        /// Backing field for IsEnabled; it starts false, so AreConnectionsVisible is false until
        /// the object is enabled.
        /// </summary>
        private bool _isEnabled = false;
        /// <summary>
        /// Backing field for IsTimeoutChecked; PostParse sets it from the parsed timeout events.
        /// </summary>
        private bool _isTimeoutChecked = false;

        #endregion Members

        #region Events

        /// <summary>
        /// Raised by AddEvent(object) with the new event as first argument and this object as
        /// second. It is not raised for timeout events.
        /// </summary>
        public event EventEventHandler EventAdded;

        /// <summary>
        /// Raised by RemoveEvent(IEvent) for input and channel events only, after the event has
        /// left its collection.
        /// </summary>
        public event EventEventHandler EventRemoved;

        #endregion Events

        #region Constructor

        /// <summary>
        /// The item collections are created here because the rebuild methods clear and refill them,
        /// so they must exist before any context is assigned.
        /// </summary>
        public ReadingPhaseOffType(String name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            this.ChannelEventItems = new ObservableCollection<HelpersExPlugin.OutputEventItem>();
            this.InputEventItems = new ObservableCollection<HelpersExPlugin.OutputEventItem>();
        }

        #endregion Constructor

        #region Properties

        public Boolean IsTimeoutChecked
        {
            get
            {
                return _isTimeoutChecked;
            }
            // The flag is stored first. Setting true creates a timeout event only when
            // TimeoutEvents is empty, so a second true adds nothing. Setting false removes only
            // the first timeout event, and any others stay.
            set
            {
                _isTimeoutChecked = value;
                if (value && this.TimeoutEvents.Count == 0)
                {
                    this.AddEvent(new DomainObjects.PluginObjects.Events.TimeoutEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema));
                }
                if (!value && this.TimeoutEvents.Any())
                {
                    this.RemoveEvent(this.TimeoutEvents.First());
                }
                RaisePropertyChanged("IsTimeoutChecked");
            }
        }

        public override bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
                // AreConnectionsVisible is derived from IsEnabled, so its change must be announced
                // too, or bindings to it would keep the old value.
                RaisePropertyChanged("AreConnectionsVisible");
            }
        }

        public bool AreConnectionsVisible
        {
            get
            {
                return this.IsEnabled;
            }
        }

        public ISerializableObservableCollection<ITimeoutEvtType> TimeoutEvents
        {
            // The getter casts the stored value to the concrete SerializableObservableCollection;
            // AddEvent(object) relies on that type to read MaxOccurs for input and channel lists.
            get { return (SerializableObservableCollection<ITimeoutEvtType>)_params["timeoutevt"]; }
            set
            {
                _params["timeoutevt"] = value;
                RaisePropertyChanged("TimeoutEvents");
            }
        }


        public ISerializableObservableCollection<IGoodReadEvtType> GoodReadEvents
        {
            get { return (SerializableObservableCollection<IGoodReadEvtType>)_params["goodreadevt"]; }
            set
            {
                _params["goodreadevt"] = value;
                RaisePropertyChanged("GoodReadEvents");
            }
        }


        public ISerializableObservableCollection<IInputEvtType> InputEvents
        {
            get { return (SerializableObservableCollection<IInputEvtType>)_params["inputevt"]; }
            set
            {
                _params["inputevt"] = value;
                RaisePropertyChanged("InputEvents");
            }
        }


        public IPhaseOffInternalTriggerType InternalTrigger
        {
            // AddEvent, RemoveEvent and ClearEvents cast Triggers to ParamSet and read its Set, so
            // the stored trigger must provide a ParamSet there.
            get { return (IPhaseOffInternalTriggerType)_params["internaltrigger"]; }
            set
            {
                _params["internaltrigger"] = value;
                RaisePropertyChanged("InternalTrigger");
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

        private IChannelType _channelsContext;
        public IChannelType ChannelsContext
        {
            get
            {
                return _channelsContext;
            }
            set
            {
                // The handler moves from the old collection to the new one, so changes in a
                // replaced context no longer cause rebuilds. Assigning null detaches it, and the
                // rebuild then returns early.
                if (_channelsContext != null)
                {
                    _channelsContext.CollectionChanged -= ChannelsCollectionChanged;
                }

                _channelsContext = value;

                if (_channelsContext != null)
                {
                    _channelsContext.CollectionChanged += ChannelsCollectionChanged;
                }

                this.OnChannelsContextChanged();

                RaisePropertyChanged("ChannelsContext");
            }
        }

        private ObservableCollection<IInputType> _inputsContext;
        public ObservableCollection<IInputType> InputsContext
        {
            get
            {
                return _inputsContext;
            }
            set
            {
                // The same handler swap as ChannelsContext, so only the current inputs collection
                // drives OnInputsContextChanged.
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
        /// Any add, remove, replace or reset in the inputs context leads to a full rebuild of
        /// InputEventItems rather than an incremental update.
        /// </summary>
        private void InputsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnInputsContextChanged();
        }

        private void ChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnChannelsContextChanged();
        }

        /// <summary>
        /// Removes input and channel events one at a time, always taking the first, until each list
        /// is empty, then switches every internal trigger off. Timeout and good-read events are
        /// left as they are, and the item lists are not rebuilt here.
        /// </summary>
        public void ClearEvents()
        {
            while (InputEvents.Any())
            {
                RemoveEvent(InputEvents.First());
            }

            while (ChannelEvents.Any())
            {
                RemoveEvent(ChannelEvents.First());
            }

            foreach (IParamSetItem paramSetItem in (InternalTrigger.Triggers as ParamSet).Set)
            {
                paramSetItem.State = false;
            }
        }

        /// <summary>
        /// Rebuilds InputEventItems from scratch and needs both InputsContext and
        /// FieldbusesContext. If either is null, the old items stay as they are.
        /// </summary>
        private void OnInputsContextChanged()
        {
            if (InputsContext == null || FieldbusesContext == null)
            {
                return;
            }

            // Handlers are removed from the old items before clearing, so discarded items can no
            // longer add or remove events if their IsChecked changes later.
            foreach (var outputEventItem in this.InputEventItems)
            {
                outputEventItem.IsCheckedChanged -= EventItemIsCheckedChanged;
            }

            InputEventItems.Clear();

            foreach (IInputType input in InputsContext)
            {
                // Local inputs marked Not_visible get no item. Remote outputs from fieldbuses
                // below are listed without a visibility check.
                if (input.VisibilityState != VisibilityState.Not_visible)
                {
                    var searchedEvent = this.InputEvents.FirstOrDefault(s => s.RefKey == input.ParamId);

                    // IsChecked reflects whether an input event already refers to this ParamId.
                    // The handler is attached only after the initializer, so filling in the
                    // current state does not call AddEvent.
                    var newOutputChannelItem = new HelpersExPlugin.OutputEventItem()
                    {
                        IsChecked = (searchedEvent != null) ? true : false,
                        Item = input,
                        Event = searchedEvent
                    };

                    newOutputChannelItem.IsCheckedChanged += EventItemIsCheckedChanged;                

                    InputEventItems.Add(newOutputChannelItem);
                }
            }

            // Each fieldbus's remote outputs are listed after the local inputs and carry the
            // owning fieldbus's TranslationId and Key.
            foreach (IFieldbus remoteInput in FieldbusesContext.AllFieldbuses)
            {
                foreach (IInputType remoteOutput in remoteInput.RemoteOutputs)
                {
                    var searchedEvent = this.InputEvents.FirstOrDefault(s => s.RefKey == remoteOutput.ParamId);

                    var newOutputChannelItem = new HelpersExPlugin.OutputEventItem()
                    {
                        IsChecked = (searchedEvent != null) ? true : false,
                        Item = remoteOutput,
                        Event = searchedEvent,
                        FildbusContextTranslateId = remoteInput.TranslationId,
                        FildbusContextKey = remoteInput.Key
                    };

                    newOutputChannelItem.IsCheckedChanged += EventItemIsCheckedChanged;

                    InputEventItems.Add(newOutputChannelItem);                    
                }
            }
        }

        /// <summary>
        /// Rebuilds ChannelEventItems the same way: one item per channel in
        /// ReadingPhaseChannelsSet, then one per fieldbus itself. Each item is checked when
        /// ChannelEvents holds an event whose RefKey equals its ParamId. Returns early while
        /// ChannelsContext or FieldbusesContext is null.
        /// </summary>
        private void OnChannelsContextChanged()
        {
            if (ChannelsContext == null || FieldbusesContext == null)
            {
                return;
            }

            foreach (var outputEventItem in this.ChannelEventItems)
            {
                outputEventItem.IsCheckedChanged -= EventItemIsCheckedChanged;
            }

            ChannelEventItems.Clear();

            foreach (ISubordinateChild channel in ChannelsContext.ReadingPhaseChannelsSet)
            {
                // Channels come from the set as ISubordinateChild and are cast to IParamId for the
                // lookup.
                var searchedEvent = this.ChannelEvents.FirstOrDefault(s => s.RefKey == (channel as IParamId).ParamId);

                var newOutputChannelItem = new HelpersExPlugin.OutputEventItem()
                {
                    IsChecked = (searchedEvent != null) ? true : false,
                    Item = channel,
                    Event = searchedEvent
                };

                newOutputChannelItem.IsCheckedChanged += EventItemIsCheckedChanged;

                ChannelEventItems.Add(newOutputChannelItem);
            }

            foreach (IFieldbus fieldbus in FieldbusesContext.AllFieldbuses)
            {
                var searchedEvent = this.ChannelEvents.FirstOrDefault(s => s.RefKey == fieldbus.ParamId);

                var newOutputChannelItem = new HelpersExPlugin.OutputEventItem()
                {
                    IsChecked = (searchedEvent != null) ? true : false,
                    Item = fieldbus,
                    Event = searchedEvent
                };

                newOutputChannelItem.IsCheckedChanged += EventItemIsCheckedChanged;

                ChannelEventItems.Add(newOutputChannelItem);
            }
        }

        public ObservableCollection<HelpersExPlugin.OutputEventItem> ChannelEventItems { get; set; }
        public ObservableCollection<HelpersExPlugin.OutputEventItem> InputEventItems { get; set; }

        /// <summary>
        /// Turns an item toggle into a model change: checked adds an event for the item's Item,
        /// unchecked removes it. Those calls rebuild the item list in the add case and in most
        /// remove cases, so the item that raised this is replaced by a new one. When MaxOccurs
        /// refuses the add, the rebuilt item shows unchecked again.
        /// </summary>
        private void EventItemIsCheckedChanged(object sender, EventArgs e)
        {
            var _sender = sender as HelpersExPlugin.OutputEventItem;

            if (_sender.IsChecked)
            {
                this.AddEvent(_sender.Item);
            }
            else
            {
                this.RemoveEvent(_sender.Item);
            }
        }

        private IFieldbusType _fieldbusesContext;
        public IFieldbusType FieldbusesContext
        {
            get
            {
                return _fieldbusesContext;
            }
            set
            {
                // Fieldbuses feed both lists, so setting this or changing its collection rebuilds
                // both channel items and input items. The other two rebuilds do nothing until this
                // is set.
                if (_fieldbusesContext != null)
                {
                    _fieldbusesContext.CollectionChanged -= FieldbusesCollectionChanged;
                }

                _fieldbusesContext = value;

                if (_fieldbusesContext != null)
                {
                    _fieldbusesContext.CollectionChanged += FieldbusesCollectionChanged;
                }

                OnChannelsContextChanged();
                OnInputsContextChanged();

                RaisePropertyChanged("FieldbusesContext");            
            }
        }

        private void FieldbusesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnChannelsContextChanged();
            this.OnInputsContextChanged();
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs after parsing and sets IsTimeoutChecked from the parsed timeout events. When one
        /// exists, the setter sees Count &gt; 0 and adds nothing, so loading does not duplicate the
        /// timeout event.
        /// </summary>
        protected override void PostParse()
        {
            IsTimeoutChecked = TimeoutEvents.Any();
        }

        /// <summary>
        /// Places the event in a collection by its interface type, testing timeout first. The
        /// change handlers are attached and the atomic change raised even when the event matches
        /// none of the three types. A null event passes no type test and then throws
        /// NullReferenceException when the handler is attached.
        /// </summary>
        public void AddEvent(IEvent eventItem)
        {
            if (eventItem is ITimeoutEvtType)
            {
                this.TimeoutEvents.Add(eventItem as ITimeoutEvtType);
            }
            else if (eventItem is IInputEvtType)
            {
                this.InputEvents.Add(eventItem as IInputEvtType);
            }
            else if (eventItem is IChannelEvtType)
            {
                this.ChannelEvents.Add(eventItem as IChannelEvtType);
            }

            eventItem.ParamChangedEvent += OnNotifyParamChanged;
            eventItem.ObjectChangedEvent += OnNotifyAtomicChange;

            this.InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Mirror of AddEvent(IEvent). It detaches the same handlers, so a removed event no longer
        /// reports its changes through this object.
        /// </summary>
        public void RemoveEvent(IEvent eventItem)
        {
            if (eventItem is ITimeoutEvtType)
            {
                this.TimeoutEvents.Remove(eventItem as ITimeoutEvtType);
            }
            else if (eventItem is IInputEvtType)
            {
                this.InputEvents.Remove(eventItem as IInputEvtType);
                if (EventRemoved != null)
                {
                    EventRemoved(eventItem, this);
                }
            }
            else if (eventItem is IChannelEvtType)
            {
                this.ChannelEvents.Remove(eventItem as IChannelEvtType);
                if (EventRemoved != null)
                {
                    EventRemoved(eventItem, this);
                }
            }

            eventItem.ParamChangedEvent -= OnNotifyParamChanged;
            eventItem.ObjectChangedEvent -= OnNotifyAtomicChange;

            this.InvokeAtomicChangeEvent(false, false);
        }

        #endregion Methods

        #region Abstract members

        protected override String GetXsdTypeName()
        {
            return "phaseOffType";
        }

        /// <summary>
        /// The element name and XSD type name are fixed strings handed to the base class through
        /// these overrides.
        /// </summary>
        protected override String GetElementName()
        {
            return "readingphaseoff";
        }

        #endregion Abstract members

        #region Item name

        public string ItemName
        {
            get
            {
                // Derived from the class name: "ReadingPhaseOffType" with "Type" removed gives
                // "ReadingPhaseOff", so renaming the class changes this value.
                return typeof(ReadingPhaseOffType).Name.Replace("Type", "");
            }
        }

        #endregion Item name

        /// <summary>
        /// Returns copies of the timeout, input and channel lists in that order. Each copy is a new
        /// ObservableCollection, so changing it leaves the stored events untouched. Good-read
        /// events are not included.
        /// </summary>
        public ObservableCollection<ObservableCollection<IEvent>> GetEventsCollections()
        {
            return new ObservableCollection<ObservableCollection<IEvent>>()
            {
                new ObservableCollection<IEvent>(this.TimeoutEvents),
                new ObservableCollection<IEvent>(this.InputEvents),
                new ObservableCollection<IEvent>(this.ChannelEvents)
            };
        }
    }
}
