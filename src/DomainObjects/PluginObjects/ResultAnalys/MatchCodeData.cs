/*
 * Holds the match-code settings of a result analysis: the acquisition mode parameter, the list of
 * expected code contents, and the input-reference events that tie the check to inputs.
 * InputEventItems mirrors InputsContext as one check-box row per visible input, marked checked
 * when that input already has an event. Checking a row creates an event through AddEvent. Events
 * live in the 'matchcodeinputreference' parameter collection, which is capped by its MaxOccurs;
 * when the cap is reached, the first event is dropped to make room. Changes to the events or to
 * the expected contents raise the atomic change notification.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Linq;
using System.Collections.ObjectModel;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.HelpersExPlugin;
using DomainObjects.PluginObjects.Events;
using DomainObjects.PluginObjects.OutputDataformat;
using Common.Helpers;
using System.Collections.Specialized;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class MatchCodeData : DomainObjectBase, IMatchCodeDataType
    {
        #region Constructors

        /// <summary>
        /// The acquisition handler is hooked only if that key exists. ExpectedCodeContent, however,
        /// is read unconditionally, so 'matchcodeexpectedcodecontent' must already be in _params
        /// when the base constructor returns.
        /// </summary>
        public MatchCodeData(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // Init data
            InputEventItems = new ObservableCollection<OutputEventItem>();
            // Register atomic change event
            if( Keys.Contains("matchcodeacquisition"))
            {
                (_params["matchcodeacquisition"] as Param<int>).ValueChanged += MatchCodeAquisitionChanged;
            }
            ( ExpectedCodeContent as INotifyCollectionChanged ).CollectionChanged += CodeContentOnCollectionChanged;
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised by AddEvent(object) after the new event is stored, with the event as sender.
        /// </summary>
        public event Common.Interfaces.DomainObjects.EventEventHandler EventAdded;
        /// <summary>
        /// Raised by RemoveEvent(IEvent) only for input-level events, after they are removed.
        /// </summary>
        public event Common.Interfaces.DomainObjects.EventEventHandler EventRemoved;

        #endregion

        #region Properties

        /// <summary>
        /// Wraps the integer 'matchcodeacquisition' parameter. When that parameter raises
        /// ValueChanged, MatchCodeAquisitionChanged enables or disables the data and adds or
        /// removes an event.
        /// </summary>
        public int MatchCodeAquisition
        {
            get { return (_params["matchcodeacquisition"] as Param<int>).Value; }
            set { (_params["matchcodeacquisition"] as Param<int>).Value = value; }
        }

        public ObservableCollection<OutputEventItem> InputEventItems { get; set; }

        public ObservableCollection<IInputType> InputsContext
        {
            get
            {
                return _inputsContext;
            }

            // Moves the collection-change handler from the old collection to the new one before
            // rebuilding the rows, so edits to a replaced collection no longer rebuild
            // InputEventItems. A null value is accepted and leaves the rows unchanged.
            set
            {
                if (_inputsContext != null)
                    _inputsContext.CollectionChanged -= InputsCollectionChanged;
                _inputsContext = value;
                if (_inputsContext != null)
                    _inputsContext.CollectionChanged += InputsCollectionChanged;
                OnInputsContextChanged();
                RaisePropertyChanged("InputsContext");
            }
        }

        public override bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
                // AreConnectionsVisible only mirrors IsEnabled, so its binding must be told too.
                RaisePropertyChanged("AreConnectionsVisible");
            }
        }

        public bool AreConnectionsVisible
        {
            get { return IsEnabled; }
        }

        #endregion

        #region Private & privates

        private ObservableCollection<IInputType> _inputsContext;

        private void InputsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnInputsContextChanged();
        }

        /// <summary>
        /// Rebuilds the rows from scratch. Handlers on the old rows are detached first, so
        /// discarded rows can no longer call AddEvent. Then one row is made per input not marked
        /// Not_visible. For example, input X (visible, with an event) and input Y (Not_visible)
        /// give a single checked row for X.
        /// </summary>
        private void OnInputsContextChanged()
        {
            if (InputsContext == null)
                return;

            // Unregister handler from Check events
            foreach (OutputEventItem outputEventItem in InputEventItems)
            {
                outputEventItem.IsCheckedChanged -= EventItemIsCheckedChanged;
            }
            InputEventItems.Clear();

            // Update internals
            foreach (var input in InputsContext)
            {
                if (input.VisibilityState != Common.Enums.VisibilityState.Not_visible)
                {
                    // Look for an existing event

                    var evt = InputEvents.FirstOrDefault(s => s.RefKey == input.ParamId);

                    // IsChecked is set in the initializer, before the handler is attached, so
                    // building the rows does not itself trigger AddEvent.
                    var outputEventItem = new OutputEventItem
                                              {
                                                  IsChecked = !Equals(evt, null),
                                                  Item = input,
                                                  Event = evt
                                              };
                    outputEventItem.IsCheckedChanged += EventItemIsCheckedChanged;
                    InputEventItems.Add(outputEventItem);
                }
            }
        }

        /// <summary>
        /// Only a check adds an event; unchecking a row does nothing here.
        /// </summary>
        void EventItemIsCheckedChanged(object sender, EventArgs e)
        {
            var checkBoxStateChangedArgs = sender as OutputEventItem;
            if (checkBoxStateChangedArgs.IsChecked)
                AddEvent(checkBoxStateChangedArgs.Item);
        }

        /// <summary>
        /// Only InputType children are processed; any other object returns false. If the input
        /// already has an event, only its name and key are refreshed and false is returned.
        /// Otherwise, when InputEvents is at its MaxOccurs, the first event is removed (for
        /// example, with MaxOccurs 1 a new input replaces the previous one). A new reference event
        /// is then built and stored. In both InputType cases the rows are rebuilt.
        /// </summary>
        public bool AddEvent(object child)
        {
            bool ret = false;

            // Case of Input add : need to create a new event, referencing the input
            // Only one event per input is possible
            if (child is InputType)
            {
                // Look if event already exist for that input
                IInputLevelType eventItem = InputEvents.FirstOrDefault(s => s.RefKey == (child as InputType).ParamId);

                // Create the evt only if it doesn't exist.
                if (Equals(eventItem, null))
                {
                    // Check if the number or events reach the maximum : delete of the first one
                    if (InputEvents.Count == (InputEvents as SerializableObservableCollection<IInputLevelType>).MaxOccurs && InputEvents.Any())
                        RemoveEvent(InputEvents.First());

                    // Initialize new event
                    eventItem = new InputLevelType("matchcodeinputreference", OwnerDocument as IExtendedXmlDocument, _baseSchema) ;
                    // Key, name and RefKey are copied from the input; RefKey is what later lookups
                    // match against the input's ParamId.
                    eventItem.Key = ( child as InputType ).Key;
                    eventItem.EventName = ( child as InputType ).TranslationId;
                    eventItem.RefKey = ( child as InputType ).ParamId;

                    // Check if we can add the child
                    // Note: Solve the 'MaxOccurs' lower than network decoder maximum limit
                    var validator = eventItem as Common.Interfaces.Job.Base.IReferencable;

                    // Checks the new event's own MaxOccurs against the count left after any
                    // removal above, and checks that the event accepts the input. If either check
                    // fails, nothing is stored and false is returned.
                    if ( Convert.ToDecimal(eventItem.MaxOccurs) > InputEvents.Count && validator.IsCompatible(child as IDomainObject))
                    {
                        // Calls the IEvent overload, which stores the event and subscribes to its
                        // change notifications.
                        AddEvent(eventItem);
                        if (EventAdded != null)
                            EventAdded(eventItem, this);

                        ret = true;
                    }
                }
                else
                {
                    // Update existing event name and refresh display
                    eventItem.EventName = ( child as InputType ).TranslationId;
                    eventItem.Key = ( child as InputType).Key;
                }

                // Rebuilt so the row for this input shows as checked and carries its event.
                OnInputsContextChanged();

                return ret;
            }

            return ret;
        }

        /// <summary>
        /// Finds the event whose RefKey equals the input's ParamId and removes it if present. The
        /// rows are rebuilt even when nothing matched. Non-input children, including null, are
        /// ignored.
        /// </summary>
        public void RemoveEvent(object child)
        {
            if (child is InputType)
            {
                // Remove event associated to the input
                var eventItem = InputEvents.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);

                if (eventItem != null)
                    RemoveEvent(eventItem);
                OnInputsContextChanged();
            }
        }

        /// <summary>
        /// Only input-level events enter InputEvents, but every event is subscribed and raises an
        /// atomic change. RemoveEvent(IEvent) is the matching call that unsubscribes.
        /// </summary>
        public void AddEvent(IEvent eventItem)
        {
            if( eventItem is IInputLevelType)
                InputEvents.Add( eventItem as IInputLevelType );

            // Event subscription
            eventItem.ParamChangedEvent += OnNotifyParamChanged;
            eventItem.ObjectChangedEvent += OnNotifyAtomicChange;
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// EventRemoved fires only for input-level events; the unsubscription and atomic change
        /// happen for any event.
        /// </summary>
        public void RemoveEvent(IEvent eventItem)
        {
            if (eventItem is IInputLevelType)
            {
                InputEvents.Remove(eventItem as IInputLevelType);
                if (EventRemoved != null)
                    EventRemoved(eventItem, this);
            }
            // Event subscription
            eventItem.ParamChangedEvent -= OnNotifyParamChanged;
            eventItem.ObjectChangedEvent -= OnNotifyAtomicChange;
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Getter of the event groups container.
        /// </summary>
        /// <returns>The whole group of events.</returns>
        public ObservableCollection<ObservableCollection<IEvent>> GetEventsCollections()
        {
            // Return with only one container.
            return new ObservableCollection<ObservableCollection<IEvent>>
                {
                    new ObservableCollection<IEvent>(InputEvents)
                };
        }

        /// <summary>
        /// Any add, remove or reset in the expected code list is reported as one atomic change.
        /// </summary>
        private void CodeContentOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvokeAtomicChangeEvent( false, false );
        }


        /// <summary>
        /// A value of 1 with at least one input enables the data and passes the first input to
        /// AddEvent. Any other value, or 1 with no inputs, removes the event of the input whose
        /// ParamId matches the first stored event, then disables. If no input matches, null is
        /// passed and nothing is removed. For a value other than 1 with events stored,
        /// InputsContext must be set, since it is read without a null check.
        /// </summary>
        private void MatchCodeAquisitionChanged(object sender, EventArgs e)
        {
            if ((_params["matchcodeacquisition"] as Param<int>).Value == 1 && InputsContext.Any())
            {
                IsEnabled = true;

                // if no event available
                AddEvent(InputsContext.First());
            }
            // For other cases, remove existing events or change type if possible
            // and Disable event groups.
            else // if the new value isn't 1
            {
                // lets clear the ones that are already existing
                if (InputEvents.Any())
                {
                    // remove the event groups that aren't checked
                    RemoveEvent(InputsContext.FirstOrDefault(s => s.ParamId == InputEvents.First().RefKey));
                }

                IsEnabled = false;

                
            }

        }

        /// <summary>
        /// Appends the found code content of each 1D, 2D or postal-code decoder result, in order,
        /// until ExpectedCodeContent reaches its MaxOccurs. Existing entries are kept. Param
        /// notifications are off during the loop, and one atomic change is raised after it. Returns
        /// true only if it stopped early. For example, with MaxOccurs 3, two entries present and
        /// two decoders, one entry is added, the second decoder hits the limit, and true is
        /// returned.
        /// </summary>
        public bool RefreshExpectedCodeContent(ObservableCollection<IToolResultType> toolResults)
        {
            IsEnabledParamChangedNotification = false;
            
            var maxOccurReached = false;

            // add collect the different data from the different network decoder after network decoder
            // Note: there are other tools in the toolResults, so the filter is there
            foreach ( var tool in toolResults )
            {
                if ( tool.Item is IToolResult1DDecoderType || tool.Item is IToolResult2DDecoderType || tool.Item is IToolresultPostalCodesDecoderType )
                {
                    // Not add more that maximum possible
                    if (ExpectedCodeContent.Count >= ExpectedCodeContent.MaxOccurs)
                    {
                        maxOccurReached = true;
                        break;
                    }
                    // The cast assumes every matching decoder result exposes a string
                    // 'foundcodecontent' parameter, whose value is copied into this new param.
                    var expectedCode = new Param<string>("matchcodeexpectedcodecontent", OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    // Copy content
                    expectedCode.Value = (((IParamTool<string, object>)tool.Item)["foundcodecontent"] as IParam<string>).Value;
                    ExpectedCodeContent.Add( expectedCode );
                }
            }
            IsEnabledParamChangedNotification = true;
            InvokeAtomicChangeEvent(false, false);

            return maxOccurReached;
        }

        /// <summary>
        /// Uses an as cast, so this gives null if the stored parameter is of another type.
        /// </summary>
        public ISerializableObservableCollection<IInputLevelType> InputEvents
        {
            get
            {
                return (_params["matchcodeinputreference"] as SerializableObservableCollection<IInputLevelType>);
            }
        }

        /// <summary>
        /// The getter uses a direct cast, so a stored value of another type throws instead of
        /// giving null.
        /// </summary>
        public ISerializableObservableCollection<IParam<string>> ExpectedCodeContent
        {
            get { return (SerializableObservableCollection<IParam<string>>)_params["matchcodeexpectedcodecontent"]; }
            set
            { 
                _params["matchcodeexpectedcodecontent"] = value;
                RaisePropertyChanged("matchcodeexpectedcodecontent");
            }
        }

        protected override string GetXsdTypeName() { return "matchCodeDataType"; }
        protected override string GetElementName() { return "matchcodedata"; }

        #region IDisplayableItem>

        /// <summary>
        /// The translation id doubles as the displayed item name.
        /// </summary>
        public string ItemName { get { return TranslationId; } }



        #endregion

        #endregion
    }
}
