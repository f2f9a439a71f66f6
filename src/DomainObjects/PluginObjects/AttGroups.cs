/*
 * Keeps one attribute-group element: a linked chain of tree items, plus a single chosen event that
 * points at an input, a reading-phase channel or a fieldbus. TreeItemsList is the flat, ordered
 * list the UI edits. Each change to it rebuilds the nested AttTreeItems chain, and after parsing
 * the chain is read back into that list. Setting the inputs, channels or fieldbuses context, or
 * any change inside those collections, rebuilds the checkbox rows in InputEventItems and
 * ChannelEventItems. Checking a row calls AddEvent, which clears the input and channel event lists
 * before it stores the new event, so the selection behaves as one choice across both lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.HelpersExPlugin;
using DomainObjects.PluginObjects.Events;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// Domain object for the XML element named by ELEMENT_NAME. Its tree items and event selection
    /// are read from and written to the parameters kept in _params.
    /// </summary>
    public class AttGroups : DomainObjectBase, IAttGroupsType
    {
        /// <summary>
        /// Element name used by the second constructor and returned by ItemName and GetElementName.
        /// </summary>
        private const string ELEMENT_NAME = "attgroups";
        /// <summary>
        /// The next three fields are the data sources that the checkbox rows are built from. Each
        /// one holds a CollectionChanged subscription that its property setter moves from the old
        /// value to the new one.
        /// </summary>
        private IChannelType _channelsContext;
        private IFieldbusType _fieldbusesContext;
        private ISerializableObservableCollection<IInputType> _inputsContext;
        private int _key;

        /// <summary>
        /// Both constructors create the same empty collections. This one takes the element name
        /// from the caller instead of ELEMENT_NAME.
        /// </summary>
        public AttGroups(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            TreeItemsList = new ObservableCollection<IAttTreeItemType>();
            // Subscribing here means every later Add, Remove or Clear on TreeItemsList relinks the
            // nested chain through RecreateTreeStructure.
            TreeItemsList.CollectionChanged += TreeItemsListCollectionChanged;
            ChannelEventItems = new ObservableCollection<OutputEventItem>();
            InputEventItems = new ObservableCollection<OutputEventItem>();
        }

        public AttGroups(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        {
            TreeItemsList = new ObservableCollection<IAttTreeItemType>();
            TreeItemsList.CollectionChanged += TreeItemsListCollectionChanged;
            ChannelEventItems = new ObservableCollection<OutputEventItem>();
            InputEventItems = new ObservableCollection<OutputEventItem>();
        }

        /// <summary>
        /// Raised with the new event object as the first argument when a selection is stored
        /// through AddEvent(object) or the default pick in OnChannelsContextChanged.
        /// </summary>
        public event EventEventHandler EventAdded;
        public event EventEventHandler EventRemoved;

        public string ItemName
        {
            get { return ELEMENT_NAME; }
        }

        /// <summary>
        /// Flat order of the tree chain. Item i becomes the single child of item i-1 when
        /// RecreateTreeStructure runs.
        /// </summary>
        public ObservableCollection<IAttTreeItemType> TreeItemsList { get; private set; }

        public ISerializableObservableCollection<IInputType> InputsContext
        {
            get
            {
                return _inputsContext;
            }
            // The handler is detached from the old collection before it is attached to the new
            // one, so a replaced collection no longer triggers rebuilds. Null is accepted, and
            // then no rows are built.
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

        public int Key
        {
            get
            {
                return _key;
            }
            set
            {
                // The label parameter becomes its default value with the key appended, so a
                // default of "G" and a key of 2 give "G2". Setting the key again starts from the
                // default each time, so the suffixes do not pile up.
                _key = value;
                (_params["attgrouplabel"] as IParam<string>).Value = (_params["attgrouplabel"] as IParam<string>).DefaultValue + value;
                RaisePropertyChanged("Key");
            }
        }

        /// <summary>
        /// Checkbox rows for visible channels followed by visible fieldbuses.
        /// OnChannelsContextChanged replaces the rows, and an item is checked when a channel event
        /// refers to its ParamId.
        /// </summary>
        public ObservableCollection<OutputEventItem> ChannelEventItems { get; set; }

        public ObservableCollection<OutputEventItem> InputEventItems { get; set; }
        /// <summary>
        /// Shares ChannelsCollectionChanged with ChannelsContext, so a change in either collection
        /// rebuilds the same channel and fieldbus rows.
        /// </summary>
        public IFieldbusType FieldbusesContext
        {
            get
            {
                return _fieldbusesContext;
            }
            set
            {
                if (_fieldbusesContext != null)
                {
                    _fieldbusesContext.CollectionChanged -= ChannelsCollectionChanged;
                }

                _fieldbusesContext = value;
                if (_fieldbusesContext != null)
                {
                    _fieldbusesContext.CollectionChanged += ChannelsCollectionChanged;
                }

                OnChannelsContextChanged();
                RaisePropertyChanged("FieldbusesContext");
            }
        }
        public IChannelType ChannelsContext
        {
            get
            {
                return _channelsContext;
            }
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
        /// The selection object stored as a parameter. It holds the actual InputEvents and
        /// ChannelEvents lists, so it has to be present before either of those properties is used.
        /// </summary>
        public IAttGroupsSelectionType AttGroupSelection
        {
            get
            {
                return _params["attgroupsselection"] as IAttGroupsSelectionType;
            }
            set
            {
                _params["attgroupsselection"] = value;
            }
        }
        /// <summary>
        /// Root of the nested tree chain as stored in the parameters. RecreateTreeStructure keeps
        /// at most one item at this level.
        /// </summary>
        public ISerializableObservableCollection<IAttTreeItemType> AttTreeItems
        {
            get
            {
                return _params["atttreeitem"] as SerializableObservableCollection<IAttTreeItemType>;
            }
            set
            {
                _params["atttreeitem"] = value;
            }
        }

        /// <summary>
        /// Forwards to the selection object, so changes made through this property are stored in
        /// the document parameters.
        /// </summary>
        public ISerializableObservableCollection<IChannelEvtType> ChannelEvents
        {
            get
            {
                return AttGroupSelection.ChannelEvents;
            }
            set
            {
                AttGroupSelection.ChannelEvents = value;
                RaisePropertyChanged("ChannelEvents");
            }
        }

        public ISerializableObservableCollection<IInputLevelType> InputEvents
        {
            get
            {
                return AttGroupSelection.InputEvents;
            }
            set
            {
                AttGroupSelection.InputEvents = value;
                RaisePropertyChanged("InputEvents");
            }
        }

        public bool AreConnectionsVisible { get; private set; }

        /// <summary>
        /// Both handlers rebuild the full row list on any kind of collection change, without
        /// looking at the event arguments.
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
        /// Stores the input, channel or fieldbus given as the one selected event. It returns true
        /// only when a new event was created and stored. It returns false when the child is already
        /// the current selection, when MaxOccurs or the compatibility check rejects it, or when the
        /// child is none of these types.
        /// </summary>
        public bool AddEvent(object child)
        {
            bool wasAdded = false;

            if (child is InputType)
            {
                // When the child is already the first input event, the call returns early without
                // refreshing any rows.
                IInputLevelType inputLevelType = InputEvents.FirstOrDefault();
                if (inputLevelType != null && inputLevelType.RefKey == (child as InputType).ParamId)
                {
                    return false;
                }

                // An existing event with the same RefKey is only renamed and re-keyed in the else
                // branch. No new event is created for it.
                IInputLevelType inputLevelTypes = InputEvents.FirstOrDefault(s => s.RefKey == (child as InputType).ParamId);
                if (inputLevelTypes == null)
                {
                    // rcount is the number of non-empty event lists, from 0 to 2. With one input
                    // event and no channel events it is 1, so the test below becomes MaxOccurs >
                    // 0.
                    int rcount = (InputEvents.Any() ? 1 : 0) + (ChannelEvents.Any() ? 1 : 0);
                    inputLevelTypes = new InputLevelType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                    {
                        Key = (child as InputType).Key,
                        EventName = (child as InputType).TranslationId,
                        RefKey = (child as InputType).ParamId
                    };

                    // The previous selection is removed only after the limit and compatibility
                    // checks pass. A rejected child leaves the current event in place.
                    if (inputLevelTypes.MaxOccurs > InputEvents.Count - rcount && (inputLevelTypes as Common.Interfaces.Job.Base.IReferencable).IsCompatible(child as IDomainObject))
                    {
                        // Every existing event is removed through RemoveEvent, so each removal
                        // raises EventRemoved and detaches its handlers before the new event is
                        // added.
                        while (InputEvents.Any())
                        {
                            RemoveEvent(InputEvents.First());
                        }

                        while (ChannelEvents.Any())
                        {
                            RemoveEvent(ChannelEvents.First());
                        }

                        // The event is passed to the IEvent overload, which puts it in the input
                        // list and subscribes to its change events.
                        AddEvent(inputLevelTypes);

                        if (EventAdded != null)
                        {
                            EventAdded(inputLevelTypes, this);
                        }

                        wasAdded = true;
                    }

                }
                else
                {
                    inputLevelTypes.EventName = (child as InputType).TranslationId;
                    inputLevelTypes.Key = (child as InputType).Key;
                }

                // Both row lists are refreshed, because the selection in either list may have
                // changed.
                OnInputsContextChanged();
                OnChannelsContextChanged();
                return wasAdded;
            }

            // Same flow as the input branch. The new event uses the child's ParamId as both Key
            // and RefKey, and here at most the first event of each list is removed before adding.
            if (child is IChannel || child is IFieldbus)
            {
                IChannelEvtType channelEvent = ChannelEvents.FirstOrDefault();
                if (channelEvent != null && channelEvent.RefKey == (child as DomainObjectBase).ParamId)
                {
                    return false;
                }

                IChannelEvtType channelEvents = ChannelEvents.FirstOrDefault(s => s.RefKey == (child as DomainObjectBase).ParamId);
                if (channelEvents == null)
                {
                    int rcount = (InputEvents.Any() ? 1 : 0) + (ChannelEvents.Any() ? 1 : 0);
                    channelEvents = new ChannelEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                    {
                        Key = (child as DomainObjectBase).ParamId,
                        EventName = (child as DomainObjectBase).TranslationId,
                        RefKey = (child as DomainObjectBase).ParamId
                    };

                    // The limit check counts InputEvents here as well, not ChannelEvents.
                    if (channelEvents.MaxOccurs > InputEvents.Count - rcount && (channelEvents as Common.Interfaces.Job.Base.IReferencable).IsCompatible(child as IDomainObject))
                    {
                        if (InputEvents.Any())
                        {
                            RemoveEvent(InputEvents.First());
                        }

                        if (ChannelEvents.Any())
                        {
                            RemoveEvent(ChannelEvents.First());
                        }

                        AddEvent(channelEvents);

                        if (EventAdded != null)
                        {
                            EventAdded(channelEvents, this);
                        }

                        wasAdded = true;
                    }

                }
                else
                {
                    channelEvents.EventName = (child as DomainObjectBase).TranslationId;
                    channelEvents.Key = (child as IKeyItem).Key;
                }

                OnInputsContextChanged();
                OnChannelsContextChanged();
                return wasAdded;
            }

            return wasAdded;
        }

        /// <summary>
        /// Rebuilds the nested chain from TreeItemsList. For a list [A, B, C] the root list becomes
        /// [A], A's children become [B] and B's children become [C].
        /// </summary>
        private void RecreateTreeStructure()
        {
            // The root list is cleared first so that it ends up holding only the first item.
            AttTreeItems.Clear();

            if (TreeItemsList.Any())
            {
                AttTreeItems.Add(TreeItemsList.First());
            }

            // Each item's first child is unlinked before relinking, so an item that was already
            // linked does not end up with two children.
            foreach (IAttTreeItemType attTreeItemType in TreeItemsList)
            {
                if (attTreeItemType.AttTreeItems.Any())
                {
                    attTreeItemType.AttTreeItems.Remove(attTreeItemType.AttTreeItems.First());
                }
            }

            // The last item gets no child, which ends the chain.
            for (int i = 0; i < TreeItemsList.Count - 1; i++)
            {
                TreeItemsList[i].AttTreeItems.Add(TreeItemsList[i + 1]);
            }
        }

        /// <summary>
        /// For A→B→C, removing B clears B's children (C) and A's children (B). Removing B from
        /// TreeItemsList then triggers a rebuild that links A→C.
        /// </summary>
        public void RemoveAttTreeItem(IAttTreeItemType attTreeItemType)
        {
            if (attTreeItemType.AttTreeItems.Any())
            {
                attTreeItemType.AttTreeItems.Clear();
            }

            // This finds the parent, which is the item whose child list holds the removed item, so
            // the old link is cut before relinking.
            if (TreeItemsList.Any(s => s.AttTreeItems.Contains(attTreeItemType)))
            {
                TreeItemsList.First(s => s.AttTreeItems.Contains(attTreeItemType)).AttTreeItems.Clear();
            }

            // If the item is not in the list, nothing is removed and no rebuild takes place, but
            // the two Clear calls above have already run.
            TreeItemsList.Remove(attTreeItemType);
        }

        /// <summary>
        /// Rebuilds the channel and fieldbus rows and keeps a valid selection in place. If no event
        /// points at a visible row, it picks a default: the first visible channel, or else the
        /// first input.
        /// </summary>
        private void OnChannelsContextChanged()
        {
            // Both contexts are needed, because the rows and the check below look at channels and
            // fieldbuses together.
            if (ChannelsContext == null || FieldbusesContext == null)
            {
                return;
            }

            // The old rows are unsubscribed before they are dropped, so a discarded row cannot
            // call AddEvent any more.
            foreach (OutputEventItem item in ChannelEventItems)
            {
                item.IsCheckedChanged -= EventItemIsCheckedChanged;
            }
            ChannelEventItems.Clear();

            foreach (ISubordinateChild channel in ChannelsContext.ReadingPhaseChannelsSet.Where(chnl => (chnl as DomainObjectBase).VisibilityState != VisibilityState.Not_visible))
            {
                IChannelEvtType tempEventItem = ChannelEvents.FirstOrDefault(s => s.RefKey == channel.ParamId);
                OutputEventItem outputEventItem = new OutputEventItem { IsChecked = tempEventItem != null, Item = channel, Event = tempEventItem };
                outputEventItem.IsCheckedChanged += EventItemIsCheckedChanged;
                ChannelEventItems.Add(outputEventItem);
            }

            // Fieldbus rows are added after the channel rows, with the same checked rule.
            foreach (IFieldbus flbs in FieldbusesContext.AllFieldbuses.Where(flbs => (flbs as DomainObjectBase).VisibilityState != VisibilityState.Not_visible))
            {
                IChannelEvtType tmpFieldBus = ChannelEvents.FirstOrDefault(s => s.RefKey == flbs.ParamId);
                OutputEventItem outputEventItem = new OutputEventItem { IsChecked = tmpFieldBus != null, Item = flbs, Event = tmpFieldBus };
                outputEventItem.IsCheckedChanged += EventItemIsCheckedChanged;
                ChannelEventItems.Add(outputEventItem);
            }

            // When any channel event refers to a key that is in neither collection, all channel
            // events are cleared. This check looks at hidden items as well as visible ones.
            if (ChannelEvents.Any(channelEvent => ChannelsContext.ReadingPhaseChannelsSet.All(chnl => chnl.ParamId != channelEvent.RefKey) && FieldbusesContext.AllFieldbuses.All(flbs => flbs.ParamId != channelEvent.RefKey)))
            {
                ChannelEvents.Clear();
            }

            // The current selection is kept when any input event exists, or when a channel event
            // matches one of the visible rows just built. A channel event that only points at a
            // hidden channel does not count, so it is replaced below.
            if (InputEvents.Any() || ChannelEvents.Any(item => ChannelEventItems.Any(cevnt => cevnt.Event != null && cevnt.Event.RefKey.Equals(item.RefKey))))
            {
                return;
            }

            // Clear is used here, so no EventRemoved is raised for events dropped at this point.
            InputEvents.Clear();
            ChannelEvents.Clear();

            // Visible channels are preferred. Inputs are only a fallback and are not filtered by
            // visibility.
            IDomainObject item2 = null;
            if (ChannelsContext.ReadingPhaseChannelsSet.Any(chnl => (chnl as DomainObjectBase).VisibilityState != VisibilityState.Not_visible))
            {
                item2 = ChannelsContext.ReadingPhaseChannelsSet.First(chnl => (chnl as DomainObjectBase).VisibilityState != VisibilityState.Not_visible);
            }
            else if (InputsContext != null && InputsContext.Any())
            {
                item2 = InputsContext.First();
            }

            if (item2 == null)
            {
                return;
            }

            // The default is always stored as a channel event, even when it points at an input. It
            // gets Key and RefKey from ParamId, and the limit and compatibility checks that
            // AddEvent(object) makes are not applied.
            ChannelEventType channelEventType = new ChannelEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
            {
                Key = (item2 as DomainObjectBase).ParamId,
                EventName = (item2 as DomainObjectBase).TranslationId,
                RefKey = (item2 as DomainObjectBase).ParamId
            };

            AddEvent(channelEventType);
            if (EventAdded != null)
            {
                EventAdded(channelEventType, this);
            }
        }

        /// <summary>
        /// Called after parsing to turn the stored nested chain back into the flat list. The
        /// handler is detached so that the fill does not trigger RecreateTreeStructure after every
        /// Add.
        /// </summary>
        private void FillTreeItemsList()
        {
            TreeItemsList.CollectionChanged -= TreeItemsListCollectionChanged;
            TreeItemsList.Clear();
            AddTreeItemToList(AttTreeItems.FirstOrDefault());
            TreeItemsList.CollectionChanged += TreeItemsListCollectionChanged;
        }

        private void TreeItemsListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RecreateTreeStructure();
        }

        /// <summary>
        /// Follows only the first child at each level, so branches beyond the first child are not
        /// listed.
        /// </summary>
        private void AddTreeItemToList(IAttTreeItemType treeItem)
        {
            if (treeItem != null)
            {
                TreeItemsList.Add(treeItem);
                AddTreeItemToList(treeItem.AttTreeItems.FirstOrDefault());
            }
        }

        /// <summary>
        /// The stored parameters are read by then, so AttTreeItems can be walked.
        /// </summary>
        protected override void PostParse()
        {
            this.FillTreeItemsList();
        }

        protected override string GetXsdTypeName()
        {
            return "attGroupsType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// Rebuilds the input rows, one for each visible input, and marks a row as checked when an
        /// input event refers to its ParamId.
        /// </summary>
        private void OnInputsContextChanged()
        {
            if (InputsContext == null)
            {
                return;
            }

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
                IInputLevelType inputEvent = InputEvents.FirstOrDefault(s => s.RefKey == input.ParamId);
                OutputEventItem outputEventItem = new OutputEventItem
                {
                    IsChecked = inputEvent != null,
                    Item = input,
                    Event = inputEvent
                };
                outputEventItem.IsCheckedChanged += EventItemIsCheckedChanged;
                InputEventItems.Add(outputEventItem);
            }
        }

        /// <summary>
        /// Only checking a row selects an event. Unchecking does nothing here, and the row stays as
        /// it is until the next rebuild.
        /// </summary>
        private void EventItemIsCheckedChanged(object sender, EventArgs e)
        {
            OutputEventItem item = sender as OutputEventItem;
            if (item.IsChecked)
            {
                AddEvent(item.Item);
            }
        }

        /// <summary>
        /// Removes the event that refers to the given input, channel or fieldbus by ParamId. The
        /// matching row list is refreshed even when no event matched.
        /// </summary>
        public void RemoveEvent(object child)
        {
            if (child is InputType)
            {
                IInputLevelType inputLevelTypes = InputEvents.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                if (inputLevelTypes != null)
                {
                    RemoveEvent(inputLevelTypes);
                }
                OnInputsContextChanged();
            }

            if (child is IChannel || child is IFieldbus)
            {
                IChannelEvtType channelEvents = ChannelEvents.FirstOrDefault(s => s.RefKey == (child as DomainObjectBase).ParamId);
                if (channelEvents != null)
                {
                    RemoveEvent(channelEvents);
                }
                OnChannelsContextChanged();
            }
        }

        /// <summary>
        /// Adds an event object to the list for its type, starts relaying its parameter and object
        /// changes, and then raises an atomic change for this object.
        /// </summary>
        public void AddEvent(IEvent eventItem)
        {
            if (eventItem is IInputLevelType)
            {
                InputEvents.Add(eventItem as IInputLevelType);
            }

            if (eventItem is IChannelEvtType)
            {
                ChannelEvents.Add(eventItem as IChannelEvtType);
            }

            // FieldBusEventType events are also stored in ChannelEvents.
            if (eventItem is FieldBusEventType)
            {
                ChannelEvents.Add(eventItem as IChannelEvtType);
            }

            // These subscriptions let edits inside the event reach this object's own change
            // notifications. RemoveEvent(IEvent) detaches them again.
            eventItem.ParamChangedEvent += OnNotifyParamChanged;
            eventItem.ObjectChangedEvent += OnNotifyAtomicChange;

            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Removes the event from its list and raises EventRemoved, then detaches the handlers
        /// added in AddEvent(IEvent).
        /// </summary>
        public void RemoveEvent(IEvent eventItem)
        {
            if (eventItem is IInputLevelType)
            {
                InputEvents.Remove(eventItem as IInputLevelType);
                if (EventRemoved != null)
                {
                    EventRemoved(eventItem, this);
                }
            }

            if (eventItem is IChannelEvtType || eventItem is FieldBusEventType)
            {
                ChannelEvents.Remove(eventItem as IChannelEvtType);
                if (EventRemoved != null)
                {
                    EventRemoved(eventItem, this);
                }
            }

            eventItem.ParamChangedEvent -= OnNotifyParamChanged;
            eventItem.ObjectChangedEvent -= OnNotifyAtomicChange;

            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Returns copies of the two lists, inputs first and channels second. Adding to or removing
        /// from the returned collections does not change this object's events.
        /// </summary>
        public ObservableCollection<ObservableCollection<IEvent>> GetEventsCollections()
        {
            return new ObservableCollection<ObservableCollection<IEvent>>
            {
                new ObservableCollection<IEvent>(InputEvents),
                new ObservableCollection<IEvent>(ChannelEvents)
            };
        }
    }
}
