/*
 * Keeps a reading phase's input and channel event lists in step with outside context collections
 * of inputs, channels and fieldbuses, and offers checkbox items a view can toggle. Assigning a
 * context property moves its CollectionChanged handler to the new collection and rebuilds the
 * matching item list. Each rebuild marks an item checked when an event's RefKey equals the item's
 * ParamId. Toggling an item routes its source object through AddEvent or RemoveEvent, which
 * create, refresh or drop events through the IEvent overloads and then rebuild the list. Item
 * lists are built only while both the relevant context and FieldbusesContext are set.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.HelpersExPlugin;
using DomainObjects.PluginObjects.Events;

namespace DomainObjects.PluginObjects
{
    public class ReadingPhaseOn : DomainObjectBase, ITreeItem, IPhaseOnType
    {
        private bool _isEnabled;

        #region NEW
        /// <summary>
        /// Raised only by AddEvent(object), after a new event has been stored, with that event
        /// first and this object second; AddEvent(IEvent) alone does not raise it.
        /// </summary>
        public event EventEventHandler EventAdded;
        /// <summary>
        /// Raised by RemoveEvent(IEvent) for either event kind, so ClearEvents and
        /// RemoveEvent(object) raise it once per event they drop.
        /// </summary>
        public event EventEventHandler EventRemoved;

        public ReadingPhaseOn(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            ChannelEventItems = new ObservableCollection<OutputEventItem>();
            InputEventItems = new ObservableCollection<OutputEventItem>();
        }

        public string ItemName
        {
            get { return typeof(ReadingPhaseOn).Name; }
        }
        #endregion

        #region IPhaseOnType Members

        /// <summary>
        /// Connections are visible exactly when the phase is enabled, which is why the IsEnabled
        /// setter notifies both properties.
        /// </summary>
        public bool AreConnectionsVisible
        {
            get { return IsEnabled; }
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
                // Both notifications fire on every set, even when the value is unchanged.
                RaisePropertyChanged("IsEnabled");
                RaisePropertyChanged("AreConnectionsVisible");
            }
        }

        public ISerializableObservableCollection<IInputEvtType> InputEvents
        {
            // The getter casts to the concrete SerializableObservableCollection, whose MaxOccurs
            // AddEvent reads when deciding whether another input event fits.
            get { return (SerializableObservableCollection<IInputEvtType>)_params["inputevt"]; }
            set
            {
                _params["inputevt"] = value;
                RaisePropertyChanged("InputEvents");
            }
        }

        public ISerializableObservableCollection<IChannelEvtType> ChannelEvents
        {
            // Shares the same backing store as InputEvents under its own key, and both channel and
            // fieldbus events live here, so they share one MaxOccurs limit.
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
            get { return _channelsContext; }
            set
            {
                // The old collection is unsubscribed first so it can no longer trigger rebuilds of
                // this object; setting null detaches and the rebuild then returns early, leaving
                // the previous items in place.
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

        private ObservableCollection<IInputType> _inputsContext;
        public ObservableCollection<IInputType> InputsContext
        {
            get { return _inputsContext; }
            set
            {
                // Same handler swap as ChannelsContext, but for the inputs list.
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

        private IFieldbusType _fieldbusesContext;
        public IFieldbusType FieldbusesContext
        {
            get { return _fieldbusesContext; }
            set
            {
                if (_fieldbusesContext != null)
                {
                    _fieldbusesContext.CollectionChanged -= FieldbusesCollectionChanged;
                }
                _fieldbusesContext = value;
                if (_fieldbusesContext != null)
                {
                    _fieldbusesContext.CollectionChanged += FieldbusesCollectionChanged;
                }
                // Fieldbuses feed both lists, remote outputs into the input items and the
                // fieldbuses themselves into the channel items, so both are rebuilt.
                OnChannelsContextChanged();
                OnInputsContextChanged();
                RaisePropertyChanged("FieldbusesContext");
            }
        }

        public ObservableCollection<OutputEventItem> FieldbusEventItems { get; set; }

        public ObservableCollection<OutputEventItem> ChannelEventItems { get; set; }

        public ObservableCollection<OutputEventItem> InputEventItems { get; set; }

        private void InputsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnInputsContextChanged();
        }

        private void ChannelsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnChannelsContextChanged();
        }

        /// <summary>
        /// Rebuilds InputEventItems from the visible inputs, followed by every remote output of
        /// each fieldbus. Example: input A (ParamId 5, visible) and input B (Not_visible) with one
        /// input event whose RefKey is 5 give a single checked item for A carrying that event; B
        /// gets no item.
        /// </summary>
        private void OnInputsContextChanged()
        {
            if (InputsContext == null || FieldbusesContext == null)
            {
                return;
            }
            // Handlers are detached before clearing so a discarded item can no longer reach
            // AddEvent or RemoveEvent.
            foreach (OutputEventItem item in InputEventItems)
            {
                item.IsCheckedChanged -= EventItemIsCheckedChanged;
            }
            InputEventItems.Clear();
            foreach (IInputType input in InputsContext)
            {
                if (input.VisibilityState == VisibilityState.Not_visible)
                {
                    continue;
                }
                // With several events sharing a RefKey, FirstOrDefault takes the first one.
                IInputEvtType eventChild = InputEvents.FirstOrDefault(s => s.RefKey == input.ParamId);
                OutputEventItem eventItem = new OutputEventItem
                                                {
                                                    IsChecked = eventChild != null,
                                                    Item = input,
                                                    Event = eventChild
                                                };
                // The handler is attached only after IsChecked has been set in the initializer, so
                // building the list does not itself add or remove events.
                eventItem.IsCheckedChanged += EventItemIsCheckedChanged;
                InputEventItems.Add(eventItem);
            }
            foreach (IFieldbus fieldbus in FieldbusesContext.AllFieldbuses)
            {
                // Remote outputs skip the visibility filter applied to local inputs and carry
                // their fieldbus's TranslationId and Key so the view can tell which fieldbus they
                // come from.
                foreach (IInputType remoteOutput in fieldbus.RemoteOutputs)
                {
                    IInputEvtType eventChild = InputEvents.FirstOrDefault(s => s.RefKey == remoteOutput.ParamId);
                    OutputEventItem eventItem = new OutputEventItem
                                                    {
                                                        IsChecked = eventChild != null,
                                                        Item = remoteOutput, 
                                                        Event = eventChild,
                                                        FildbusContextTranslateId = fieldbus.TranslationId,
                                                        FildbusContextKey = fieldbus.Key
                                                    };
                    eventItem.IsCheckedChanged += EventItemIsCheckedChanged;
                    InputEventItems.Add(eventItem);
                }
            }
        }

        /// <summary>
        /// Rebuilds ChannelEventItems from the reading-phase channel set followed by one item per
        /// fieldbus; both kinds are matched against ChannelEvents by ParamId.
        /// </summary>
        private void OnChannelsContextChanged()
        {
            if (ChannelsContext == null || FieldbusesContext == null)
            {
                return;
            }
            foreach (OutputEventItem item in ChannelEventItems)
            {
                item.IsCheckedChanged -= EventItemIsCheckedChanged;
            }
            ChannelEventItems.Clear();
            foreach (ISubordinateChild channel in ChannelsContext.ReadingPhaseChannelsSet)
            {
                IChannelEvtType eventChild = ChannelEvents.FirstOrDefault(s => s.RefKey == channel.ParamId);
                OutputEventItem eventItem = new OutputEventItem 
                                                { 
                                                    IsChecked = eventChild != null, 
                                                    Item = channel, 
                                                    Event = eventChild 
                                                };
                eventItem.IsCheckedChanged += EventItemIsCheckedChanged;
                ChannelEventItems.Add(eventItem);
            }
            foreach (IFieldbus fieldbus in FieldbusesContext.AllFieldbuses)
            {
                IChannelEvtType eventChild = ChannelEvents.FirstOrDefault(s => s.RefKey == fieldbus.ParamId);
                OutputEventItem eventItem = new OutputEventItem
                {
                    IsChecked = eventChild != null,
                    Item = fieldbus,
                    Event = eventChild
                };
                eventItem.IsCheckedChanged += EventItemIsCheckedChanged;
                ChannelEventItems.Add(eventItem);
            }
        }

        /// <summary>
        /// Passes the item's source object rather than its event, so the object overloads find the
        /// event by ParamId. Those overloads rebuild the list, which replaces the very item that
        /// raised this call.
        /// </summary>
        private void EventItemIsCheckedChanged(object sender, EventArgs e)
        {
            OutputEventItem eventItem = sender as OutputEventItem;
            if (eventItem.IsChecked)
            {
                AddEvent(eventItem.Item);
            }
            else
            {
                RemoveEvent(eventItem.Item);
            }
        }

        /// <summary>
        /// Each pass removes the current first event, so the loops end once both collections are
        /// empty. These calls take the IEvent overload, which raises EventRemoved and unsubscribes
        /// but does not rebuild InputEventItems or ChannelEventItems.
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
        }

        /// <summary>
        /// Any change to the fieldbus set can alter both item lists, so both are rebuilt.
        /// </summary>
        private void FieldbusesCollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnChannelsContextChanged();
            OnInputsContextChanged();
        }

        #endregion
        /// <summary>
        /// Returns copies, input events first and channel events second; adding to or removing from
        /// them does not change this object's collections.
        /// </summary>
        public ObservableCollection<ObservableCollection<IEvent>> GetEventsCollections()
        {
            return new ObservableCollection<ObservableCollection<IEvent>>
                       {
                           new ObservableCollection<IEvent>(InputEvents),
                           new ObservableCollection<IEvent>(ChannelEvents)
                       };
        }

        protected override string GetXsdTypeName()
        {
            return "phaseOnType";
        }

        protected override string GetElementName()
        {
            return "readingphaseon";
        }
        #region NEW

        /// <summary>
        /// Dispatches on the runtime type of child and returns true only when a new event was
        /// stored. When no event has child's ParamId as RefKey, a new one is built from child's
        /// Key, TranslationId and ParamId; otherwise the existing event is refreshed and the result
        /// stays false. The input branch returns early, while an object that is both IChannel and
        /// IFieldbus passes through both later branches.
        /// </summary>
        public bool AddEvent(object child)
        {
            bool result = false;
            if (child is InputType)
            {
                IInputEvtType existingInputEvent = InputEvents.FirstOrDefault(s => s.RefKey == (child as InputType).ParamId);
                if (existingInputEvent == null)
                {
                    IInputEvtType newChild =
                        new InputEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                            {
                                Key = (child as InputType).Key,
                                EventName = (child as InputType).TranslationId,
                                RefKey = (child as InputType).ParamId
                            };
                    // Stores the event only while the collection is below MaxOccurs and the event
                    // accepts child. Example: MaxOccurs 3 with 2 events adds it; with 3 events it
                    // is dropped and false is returned.
                    if ((InputEvents as SerializableObservableCollection<IInputEvtType>).MaxOccurs > InputEvents.Count && (newChild as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        // newChild is an IEvent, so this resolves to the IEvent overload, which
                        // stores and subscribes it rather than recursing into this method.
                        AddEvent(newChild);
                        if (EventAdded != null)
                        {
                            EventAdded(newChild, this);
                        }
                        result = true;
                    }
                }
                else
                {
                    // Only EventName and Key are refreshed; RefKey already equals the ParamId it
                    // was matched on.
                    existingInputEvent.EventName = (child as InputType).TranslationId;
                    existingInputEvent.Key = (child as InputType).Key;
                }
                // The rebuild makes the checkbox match the outcome, so an add rejected by
                // MaxOccurs or compatibility shows unchecked again.
                OnInputsContextChanged();
                return result;
            }

            if (child is IChannel)
            {
                IChannelEvtType existingChannelEvent = ChannelEvents.FirstOrDefault(s => s.RefKey == (child as IChannel).ParamId);
                if (existingChannelEvent == null)
                {
                    IChannelEvtType newChild =
                        new ChannelEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                        {
                            Key = (child as IChannel).Key,
                            EventName = (child as IChannel).TranslationId,
                            RefKey = (child as IChannel).ParamId
                        };
                    // Same capacity and compatibility test as for inputs, counted against
                    // ChannelEvents.
                    if ((ChannelEvents as SerializableObservableCollection<IChannelEvtType>).MaxOccurs > ChannelEvents.Count && (newChild as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        AddEvent(newChild);
                        if (EventAdded != null)
                        {
                            EventAdded(newChild, this);
                        }
                        result = true;
                    }
                }
                else
                {
                    existingChannelEvent.EventName = (child as IChannel).TranslationId;
                    existingChannelEvent.Key = (child as IChannel).Key;
                }
                OnChannelsContextChanged();
            }
            if (child is IFieldbus)
            {
                IChannelEvtType existingChannelEvent = ChannelEvents.FirstOrDefault(s => s.RefKey == (child as IFieldbus).ParamId);
                if (existingChannelEvent == null)
                {
                    IChannelEvtType newChild =
                        new ChannelEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                        {
                            Key = (child as IFieldbus).Key,
                            EventName = (child as IFieldbus).TranslationId,
                            RefKey = (child as IFieldbus).ParamId
                        };
                    // Fieldbus events are checked against the same ChannelEvents count and
                    // MaxOccurs as channel events.
                    if ((ChannelEvents as SerializableObservableCollection<IChannelEvtType>).MaxOccurs > ChannelEvents.Count && (newChild as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        AddEvent(newChild);
                        if (EventAdded != null)
                        {
                            EventAdded(newChild, this);
                        }
                        result = true;
                    }
                }
                else
                {
                    existingChannelEvent.EventName = (child as IFieldbus).TranslationId;
                    existingChannelEvent.Key = (child as IFieldbus).Key;
                }
                OnChannelsContextChanged();
            }
            return result;
        }

        /// <summary>
        /// Looks up the event whose RefKey equals child's ParamId; an object with no such event
        /// leaves the collections unchanged.
        /// </summary>
        public void RemoveEvent(object child)
        {
            if (child is InputType)
            {
                IInputEvtType eventItem = InputEvents.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                if (eventItem != null)
                {
                    RemoveEvent(eventItem);
                }
                // The input list is rebuilt whether or not an event was found, whereas the channel
                // branch below rebuilds only when it removed one.
                OnInputsContextChanged();
            }

            if (child is IChannel || child is IFieldbus)
            {
                IChannelEvtType eventItem = ChannelEvents.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                if (eventItem != null)
                {
                    // Resolves to the IEvent overload, which raises EventRemoved and unsubscribes
                    // the event.
                    RemoveEvent(eventItem);
                    OnChannelsContextChanged();
                }
            }
        }

        /// <summary>
        /// Adds the event without checking for duplicates or MaxOccurs; those checks belong to
        /// AddEvent(object). An event of neither kind is still subscribed and still triggers the
        /// atomic change.
        /// </summary>
        public void AddEvent(IEvent eventItem)
        {
            if (eventItem is IInputEvtType)
            {
                InputEvents.Add(eventItem as IInputEvtType);
            }
            else if (eventItem is IChannelEvtType)
            {
                ChannelEvents.Add(eventItem as IChannelEvtType);
            }
            // Subscribing lets this object pass on the event's parameter and object changes;
            // RemoveEvent(IEvent) undoes both subscriptions.
            eventItem.ParamChangedEvent += OnNotifyParamChanged;
            eventItem.ObjectChangedEvent += OnNotifyAtomicChange;
            InvokeAtomicChangeEvent(false, false);
        }

        public void RemoveEvent(IEvent eventItem)
        {
            if (eventItem is IInputEvtType)
            {
                // EventRemoved is raised whether or not Remove found the event in the collection.
                InputEvents.Remove(eventItem as IInputEvtType);
                if (EventRemoved != null)
                {
                    EventRemoved(eventItem, this);
                }
            }
            else if (eventItem is IChannelEvtType)
            {
                ChannelEvents.Remove(eventItem as IChannelEvtType);
                if (EventRemoved != null)
                {
                    EventRemoved(eventItem, this);
                }
            }
            // Unsubscribing stops a removed event from reporting changes through this object.
            eventItem.ParamChangedEvent -= OnNotifyParamChanged;
            eventItem.ObjectChangedEvent -= OnNotifyAtomicChange;
            InvokeAtomicChangeEvent(false, false);
        }
        #endregion
    }
}
