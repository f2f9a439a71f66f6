/*
 * Models a presence-sensor element whose connected inputs are stored as input references under
 * "inputref", and mirrors them into a checkbox-style list for the UI. Assigning InputsContext
 * supplies the candidate inputs; any change to that collection, and every add or remove made
 * through the object overloads, rebuilds InputEventItems as one item per visible input plus a
 * trailing not-connected entry. Checking an item calls AddEvent, which creates a reference keyed
 * by the input's ParamId. When MaxOccurs is reached, the first reference is evicted first.
 * Checking the not-connected entry removes the first reference while the count is above MinOccurs.
 * EventAdded and EventRemoved report each change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq;
using System.Xml.Schema;
using BaseInterfaces;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.PluginObjects.Channels;
using DomainObjects.HelpersExPlugin;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// Represents the implementation of the xsd element <see cref="presenceSensorType" />.
    /// </summary>
    public class PresenceSensor : DomainObjectBase, IPresenceSensorType
    {
        private const string ELEMENT_NAME = "presencesensor";

        #region Private members

        /// <summary>
        /// Backing value for the IsEnabled override; the setter raises the change notifications.
        /// </summary>
        private bool _isEnabled;

        /// <summary>
        /// Kept in a field so the setter can detach its handler from the previous collection before
        /// attaching to the new one.
        /// </summary>
        private ObservableCollection<IInputType> _inputsContext;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of <see cref="DomainObjectBase" />
        /// </summary>
        /// <param name="name"> Name of the child element in the document </param>
        /// <param name="doc"> Document that contains the node </param>
        /// <param name="schema"> Schema that describes the node </param>
        public PresenceSensor(string name, IExtendedXmlDocument doc, XmlSchema schema)
                : base(name, doc, schema)
        {
            // Created before any InputsContext assignment, because OnInputsContextChanged
            // enumerates and clears this collection.
            InputEventItems = new ObservableCollection<OutputEventItem>();
        }

        public PresenceSensor(IExtendedXmlDocument doc, XmlSchema schema)
                : base(ELEMENT_NAME, doc, schema)
        {
            InputEventItems = new ObservableCollection<OutputEventItem>();
        }
		#endregion

        #region Events

        /// <summary>
        /// Raised with the new input reference as the first argument and this sensor as the second.
        /// </summary>
        public event EventEventHandler EventAdded;
        /// <summary>
        /// Raised only when the removed event is an input reference.
        /// </summary>
        public event EventEventHandler EventRemoved;

        #endregion

        #region Properties

        public override bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }

            // Notifications are raised on every assignment, even when the value does not change.
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
                // AreConnectionsVisible is derived from IsEnabled, so bindings to it must be told
                // to re-read it as well.
                RaisePropertyChanged("AreConnectionsVisible");
            }
        }

        public bool AreConnectionsVisible
        {
            get
            {
                return IsEnabled;
            }
        }

        /// <summary>
        /// Getter/Setter for data binding
        /// </summary>
        public ISerializableObservableCollection<IInputRefType> InputEvents
        {
            // A direct cast, so a value of another type stored under this key throws instead of
            // yielding null.
            get { return (SerializableObservableCollection<IInputRefType>)_params["inputref"]; }
            set
            {
                _params["inputref"] = value;
                RaisePropertyChanged("InputEvents");
            }
        }

        private void InputsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset of the candidate inputs leads to a full rebuild of the UI
            // items.
            OnInputsContextChanged();
        }

        /// <summary>
        /// The inputs that can be connected to this sensor.
        /// Setting or changing the collection refreshes <see cref="InputEventItems" />.
        /// </summary>
        public ObservableCollection<IInputType> InputsContext
        {
            get
            {
                return _inputsContext;
            }

            set
            {
                // Detaching from the old collection stops it from triggering rebuilds after it has
                // been replaced.
                if (_inputsContext != null)
                {
                    _inputsContext.CollectionChanged -= InputsCollectionChanged;
                }

                _inputsContext = value;

                if (_inputsContext != null)
                {
                    _inputsContext.CollectionChanged += InputsCollectionChanged;
                }

                // When the new value is null, the rebuild returns early and the existing items
                // stay as they were.
                OnInputsContextChanged();
                RaisePropertyChanged("InputsContext");
            }
        }

        /// <summary>
        /// Each item holds an input, its matching reference if one exists, and a checked flag. The
        /// last item always stands for "not connected".
        /// </summary>
        public ObservableCollection<OutputEventItem> InputEventItems { get; set; }

        /// <summary>
        /// Returns TranslationId.
        /// </summary>
        public string ItemName { get { return TranslationId; } }

        #endregion

        #region Override region

        protected override string GetXsdTypeName()
        {
            return "presenceSensorType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
        #endregion

        /// <summary>
        /// Refresh event-UI-Collections
        /// </summary>
        private void OnInputsContextChanged()
        {
            // Without a context there is nothing to list, so the current items are left untouched.
            if (InputsContext == null)
            {
                return;
            }

            // Handlers are removed before clearing, so the discarded items can no longer add or
            // remove references when their flag changes.
            foreach (var item in InputEventItems)
            {
                item.IsCheckedChanged -= EventItemIsCheckedChanged;
            }

            InputEventItems.Clear();

            foreach (IInputType input in InputsContext)
            {
                // Inputs whose VisibilityState is Not_visible get no item. Any reference they
                // already have stays in InputEvents.
                if (input.VisibilityState != VisibilityState.Not_visible)
                {
                    IInputRefType inputRef = InputEvents.FirstOrDefault(s => s.RefKey == input.ParamId);
                    // Example: if InputEvents holds one reference whose RefKey equals this input's
                    // ParamId, the item starts checked and carries that reference as Event.
                    var item = new OutputEventItem { IsChecked = inputRef != null, Item = input, Event = inputRef };
                    item.IsCheckedChanged += EventItemIsCheckedChanged;
                    InputEventItems.Add(item);
                }
            }

            var firstOutput = InputEvents.FirstOrDefault();
            // Checked only while InputEvents is empty, so the list shows "not connected" exactly
            // when no reference exists.
            var notConnected = new OutputEventItem { IsChecked = (firstOutput == null), Item = new NotConnectedItem() };
            notConnected.IsCheckedChanged += EventItemIsCheckedChanged;
            InputEventItems.Add(notConnected);
        }

        public void ClearEvents()
        {
            // Each pass removes the first reference, and the loop ends once InputEvents is empty.
            while (InputEvents.Any())
            {
                RemoveEvent(InputEvents.First());
            }
        }

        /// <summary>
        /// Handle changes of the UI event collection
        /// </summary>
        private void EventItemIsCheckedChanged(object sender, EventArgs e)
        {
            var item = sender as OutputEventItem;
            // Only checking reacts here; unchecking an item does not remove its reference.
            if (item.IsChecked)
            {
                if (item.Item is NotConnectedItem)
                {
                    // Example: with MinOccurs 0 and one reference, the count of 1 exceeds 0, so
                    // that reference is removed and the list is rebuilt. With MinOccurs 1 nothing
                    // happens.
                    if (InputEvents.Count > (InputEvents as SerializableObservableCollection<IInputRefType>).MinOccurs)
                    {
                        if (InputEvents.Any())
                        {
                            RemoveEvent(InputEvents.First());
                            OnInputsContextChanged();
                        }
                    }
                    return;
                }

                // Adding a new reference also rebuilds InputEventItems, which replaces the item
                // that raised this event.
                AddEvent(item.Item);
            }
        }

        /// <summary>
        /// Returns true only when a new reference was created and added. Refreshing an existing
        /// reference, or passing a child that is not an InputType, returns false.
        /// </summary>
        public bool AddEvent(object child)
        {
            bool isAddSucceeded = false;
            if (child is InputType)
            {
                IInputRefType found = InputEvents.FirstOrDefault(s => s.RefKey == (child as InputType).ParamId);
                if (found == null)
                {
                    // At capacity, the oldest reference is removed first. Example: with MaxOccurs
                    // 1 and one stored reference, selecting another input replaces it, so the
                    // selection behaves as single-choice.
                    if (InputEvents.Count == (InputEvents as SerializableObservableCollection<IInputRefType>).MaxOccurs)
                    {
                        if (InputEvents.Any())
                        {
                            RemoveEvent(InputEvents.First());
                        }
                    }

                    // The reference is linked to the input by RefKey = ParamId; the display name
                    // comes from the input's TranslationId.
                    found = new InputRef((this.OwnerDocument as IExtendedXmlDocument), _baseSchema)
                    {
                        Key = (child as InputType).Key,
                        EventName = (child as InputType).TranslationId,
                        RefKey = (child as InputType).ParamId
                    };

                    // The reference is added only if the collection still has room under the
                    // reference's own MaxOccurs and the reference accepts this input as
                    // compatible.
                    if (found.MaxOccurs > InputEvents.Count && (found as Common.Interfaces.Job.Base.IReferencable).IsCompatible(child as IDomainObject))
                    {
                        AddEvent(found);

                        if (EventAdded != null)
                        {
                            EventAdded(found, this);
                        }

                        isAddSucceeded = true;
                    }
                }
                else
                {
                    // For an input that is already connected, its name and key are copied into the
                    // existing reference instead of adding a duplicate.
                    found.EventName = (child as InputType).TranslationId;
                    found.Key = (child as InputType).Key;
                }

                // Rebuilds the UI items for every InputType argument, whether or not anything
                // changed.
                OnInputsContextChanged();

                return isAddSucceeded;
            }

            return isAddSucceeded;
        }

        public void RemoveEvent(object child)
        {
            if (child is InputType)
            {
                // If no reference matches, nothing is removed and the items are only rebuilt.
                IInputRefType found = InputEvents.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                // If no reference matches, nothing is removed and the items are only rebuilt.
                if (found != null)
                {
                    RemoveEvent(found);
                }
                OnInputsContextChanged();
            }
        }

        /// <summary>
        /// Only input references are appended to InputEvents. Change handlers are attached for any
        /// event passed in.
        /// </summary>
        public void AddEvent(IEvent eventItem)
        {
            if (eventItem is IInputRefType)
            {
                this.InputEvents.Add(eventItem as IInputRefType);
            }

            eventItem.ParamChangedEvent += OnNotifyParamChanged;
            eventItem.ObjectChangedEvent += OnNotifyAtomicChange;

            // Signals one atomic change of this object after the collection and subscriptions are
            // updated.
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Unlike the object overload, this does not rebuild InputEventItems.
        /// </summary>
        public void RemoveEvent(IEvent eventItem)
        {
            if (eventItem is IInputRefType)
            {
                this.InputEvents.Remove(eventItem as IInputRefType);

                if (EventRemoved != null)
                {
                    EventRemoved(eventItem, this);
                }
            }

            // Handlers are detached for any event passed in, mirroring the subscriptions made in
            // AddEvent.
            eventItem.ParamChangedEvent -= OnNotifyParamChanged;
            eventItem.ObjectChangedEvent -= OnNotifyAtomicChange;

            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Gets the events as a list of references to enable UI observation (e.g., add and remove events).
        /// </summary>
        /// <returns>Collection of events</returns>
		public ObservableCollection<ObservableCollection<IEvent>> GetEventsCollections()
		{
			var outputCollections = new ObservableCollection<ObservableCollection<IEvent>>();

            // The ObservableCollection constructor copies the current references, so later adds or
            // removes on InputEvents do not appear in the returned inner collection.
            outputCollections.Add(new ObservableCollection<IEvent>(InputEvents));

			return outputCollections;
        }
    }
}
