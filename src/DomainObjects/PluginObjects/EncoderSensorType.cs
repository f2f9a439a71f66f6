/*
 * Links an encoder sensor's settings to the inputs of the task two levels above it in the document
 * tree. An encodertype value of 0 means the sensor is driven by a task input. In that case an
 * input event referring to the input is kept in the inputevt collection, and the input's
 * debouncing parameters are derived from encodersteps and encodermaxspeed and then hidden.
 * InputsContext holds the candidate inputs, and every change to it rebuilds InputEventItems, one
 * checkable item per visible input; checking an item adds an event. Adding and removing an event
 * also subscribes or unsubscribes its change notifications, so they propagate through this object.
 */
using BaseInterfaces;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.PluginObjects.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Schema;
using DomainObjects.HelpersExPlugin;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// Класс описывающий датчик окружности / линейки.
    /// </summary>
    public class EncoderSensorType : DomainObjectBase, IEncoderSensorType, IAtomicChangeNotificatorObject, IParamChangedNotificatorObject, IParamountChild, ITreeItem
    {
        /// <summary>
        /// Backing field for IsEnabled, which also drives AreConnectionsVisible.
        /// </summary>
        bool _isEnabled;
        /// <summary>
        /// Candidate inputs; while a collection is assigned, its CollectionChanged is subscribed so
        /// that edits to it rebuild InputEventItems.
        /// </summary>
        ObservableCollection<IInputType> _inputsContext;

        /// <summary>
        /// Subscribes to encodertype unconditionally, so that parameter must exist as a
        /// Param&lt;int&gt;; the steps and speed handlers are attached only when those parameters
        /// exist.
        /// </summary>
        public EncoderSensorType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            InputEventItems = new ObservableCollection<OutputEventItem>();
            
            (_params["encodertype"] as Param<int>).ValueChanged += EncoderSensorType_ValueChanged;

            if (_params.ContainsKey("encodersteps"))
            {
                (_params["encodersteps"] as Param<double>).ValueChanged += EncoderStepsValueChanged;
            }

            if (_params.ContainsKey("encodermaxspeed"))
            {
                (_params["encodermaxspeed"] as Param<int>).ValueChanged += EncoderSpeedValueChanged;
            }
        }

        /// <summary>
        /// When there is an event, recomputes the debouncing time of the input the first event
        /// refers to, looked up by ParamId in InputsContext; EncoderSpeedValueChanged does the same
        /// when the maximum speed changes.
        /// </summary>
        void EncoderStepsValueChanged(object sender, EventArgs e)
        {
            if (InputEvents.Any())
            {
                IInputType input = InputsContext.FirstOrDefault(s => s.ParamId == InputEvents.First().RefKey);
                ManageInputDebouncingTimeForAddedEvent(input);
            }
        }

        void EncoderSpeedValueChanged(object sender, EventArgs e)
        {
            if (InputEvents.Any())
            {
                IInputType input = InputsContext.FirstOrDefault(s => s.ParamId == InputEvents.First().RefKey);
                ManageInputDebouncingTimeForAddedEvent(input);
            }
        }

        /// <summary>
        /// Raised after EncoderSensorType_ValueChanged has added or removed the input event.
        /// </summary>
        public event EventHandler EncoderTypeValueChanged;
        /// <summary>
        /// Raised by AddEvent(object) with the new event as sender and this sensor as the argument.
        /// </summary>
        public event EventEventHandler EventAdded;
        
        /// <summary>
        /// Событие на удаление <see cref="IEvent"/> событие с одной лишь задачей: удалить из этой
        /// задачи <see cref="IOutput"/>.
        /// </summary>
        public event EventEventHandler EventRemoved;

        /// <summary>
        /// Значение показывающее включен ли или нет данный датчик
        /// </summary>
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
                // AreConnectionsVisible mirrors IsEnabled, so its change is announced as well.
                RaisePropertyChanged("AreConnectionsVisible");
            }
        }
                
        /// <summary>
        /// Видимы ли связи
        /// </summary>
        public bool AreConnectionsVisible
        {
            get
            {
                return IsEnabled;
            }
        }

        public ISerializableObservableCollection<IInputEvtType> InputEvents 
        {
            get
            {
                // Cast directly, so the value stored under inputevt must be a
                // SerializableObservableCollection.
                return (SerializableObservableCollection<IInputEvtType>)_params["inputevt"];
            }
            set
            {
                _params["inputevt"] = value;
                RaisePropertyChanged("InputEvents");
            }
        }

        /// <summary>
        /// Read and written through the encodertype parameter, so setting it fires
        /// EncoderSensorType_ValueChanged.
        /// </summary>
        public int EncoderType
        {
            get
            {
                return (_params["encodertype"] as IParam<int>).Value;
            }
            set
            {
                (_params["encodertype"] as IParam<int>).Value = value;
            }
        }

        public ObservableCollection<IInputType> InputsContext 
        { 
            get
            {
                return _inputsContext;
            }
            set
            {
                // Detaching from the old collection keeps its later edits from rebuilding this
                // sensor's items.
                if (_inputsContext != null)
                {
                    _inputsContext.CollectionChanged -= InputsCollectionChanged;
                }

                _inputsContext = value;

                if (_inputsContext != null)
                {
                    _inputsContext.CollectionChanged += InputsCollectionChanged;
                }

                // Rebuilds InputEventItems for the new collection; a null collection leaves the
                // items as they are.
                OnInputsContextChanged();

                RaisePropertyChanged("InputsContext");
            } 
        }
        /// <summary>
        /// One checkable item per visible input in InputsContext, rebuilt by
        /// OnInputsContextChanged.
        /// </summary>
        public ObservableCollection<OutputEventItem> InputEventItems { get; set; }
        public string ItemName { get { return TranslationId; } }

        #region // internal or implementation

        /// <summary>
        /// For encoder type 0, reloads InputsContext from the task two levels up and hides both
        /// debouncing parameters of the first checked input; returns early when the task has no
        /// inputs or nothing is checked.
        /// </summary>
        public void HardcodeVisibilityManaging()
        {
            if (EncoderType == 0)
            {
                var task = this.SelectSingleNode("../..") as ITaskType;
                if (task.Inputs.Count == 0)
                {
                    return;
                }

                // Assigning the context rebuilds InputEventItems, so the checked states read below
                // match the current events.
                InputsContext = new ObservableCollection<IInputType>(task.Inputs);

                // The input of the first checked item; nothing is hidden when no item is checked.
                var checkedItem = InputEventItems.FirstOrDefault(outputEventItem => outputEventItem.IsChecked);
                IInputType input = checkedItem == null ? null : checkedItem.Item as IInputType;
                if (input == null)
                {
                    return;
                }

                if (input.ContainsKey("debouncingtime"))
                {
                    (input["debouncingtime"] as Param).HardcodedVisibilityState = VisibilityState.Not_visible;
                }

                if (input.ContainsKey("inputdebouncingtime"))
                {
                    (input["inputdebouncingtime"] as Param).HardcodedVisibilityState = VisibilityState.Not_visible;
                }
            }
        }

        /// <summary>
        /// Type 0 adds an event for the task's last input. Any other type removes the event of the
        /// input the first existing event refers to, which also restores that input's debouncing
        /// visibility. Listeners are notified in both cases.
        /// </summary>
        void EncoderSensorType_ValueChanged(object sender, EventArgs e)
        {
            if (EncoderType == 0)
            {
                var task = this.SelectSingleNode("../..") as ITaskType;
                if (task.Inputs.Count == 0)
                {
                    return;
                }
                IInputType input = task.Inputs.Last();
                AddEvent(input);
            }
            else if (InputEvents.Any())
            {
                var task = this.SelectSingleNode("../..") as ITaskType;
                IInputType input = task.Inputs.First(s => s.ParamId == InputEvents.First().RefKey);
                RemoveEvent(input);
            }

            if (EncoderTypeValueChanged != null)
            {
                EncoderTypeValueChanged(this, EventArgs.Empty);
            }
        }

        protected override string GetXsdTypeName()
        {
            return "encoderSensorType";
        }

        void InputsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnInputsContextChanged();            
        }

        /// <summary>
        /// Detaches the old items' handlers before clearing them, so discarded items no longer add
        /// events. Hidden inputs get no item, and an item starts checked when an event already
        /// refers to its input.
        /// </summary>
        void OnInputsContextChanged()
        {
            if (InputsContext == null)
            {
                return;
            }

            foreach (var changeCheckItem in InputEventItems)
            {
                changeCheckItem.IsCheckedChanged -= EventItemIsCheckedChanged;
            }
            InputEventItems.Clear();

            foreach (var input in InputsContext)
            {
                if (input.VisibilityState != VisibilityState.Not_visible)
                {
                    IInputEvtType noUsedCurrentEvent = InputEvents.FirstOrDefault(s => s.RefKey == input.ParamId);

                    var outputEventItem = new OutputEventItem { IsChecked = (noUsedCurrentEvent != null), Item = input, Event = noUsedCurrentEvent };
                    outputEventItem.IsCheckedChanged += EventItemIsCheckedChanged;
                    InputEventItems.Add(outputEventItem);
                }
            }
        }

        /// <summary>
        /// Only checking adds an event; unchecking does nothing here.
        /// </summary>
        void EventItemIsCheckedChanged(object sender, EventArgs e)
        {
            OutputEventItem outputEventItem = sender as OutputEventItem;
            if (outputEventItem.IsChecked)
            {
                AddEvent(outputEventItem.Item);
            }
        }

        protected override string GetElementName()
        {
            return "encodersensor";
        }

        public void AddInputEvent(int key)
        {
        }

        #endregion // internal or implementation

        /// <summary>
        /// Each pass removes the first event through the IEvent overload, which takes it out of
        /// InputEvents, so the loop ends once the collection is empty.
        /// </summary>
        public void ClearEvents()
        {
            while (InputEvents.Any())
            {
                RemoveEvent(InputEvents.First());
            }
        }

        /// <summary>
        /// добавление события на вход задачи ( для простых связей )
        /// </summary>
        /// <param name="child">событие на вход</param>
        /// <returns>Производится ли добавление события</returns>
        public bool AddEvent(object child)
        {
            bool added = false;

            // Objects that are not InputType are ignored, and the method returns false.
            if (child is InputType)
            {
                // проверяем , есть ли в этой задаче уже событие с таким именем
                IInputEvtType noUsedCurrentEvent = InputEvents.FirstOrDefault(s => s.RefKey == (child as InputType).ParamId);

                // A new event is created only when no event refers to this input yet; otherwise
                // the existing event just has its name and key refreshed.
                if (noUsedCurrentEvent == null)
                {
                    // если это событие единственное, разрешенное для создания, то удаляем предыдущее
                    if (InputEvents.Count == (InputEvents as SerializableObservableCollection<IInputEvtType>).MaxOccurs)
                    {
                        // When the collection is at its MaxOccurs, the first event is dropped
                        // through its input to make room. With MaxOccurs 1, checking another input
                        // replaces the old event and restores the old input's debouncing
                        // visibility.
                        if (InputEvents.Any())
                        {
                            RemoveEvent(InputsContext.First(s => s.ParamId == InputEvents.First().RefKey));
                        }
                    }

                    // добавляем событие ( не создаем IO связь )
                    noUsedCurrentEvent = new InputEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema)
                    {
                        Key = (child as InputType).Key,
                        EventName = (child as InputType).TranslationId,
                        RefKey = (child as InputType).ParamId
                    };

                    // The new event is stored only if its own MaxOccurs exceeds the current count
                    // and it is compatible with the input; otherwise nothing is added and false is
                    // returned.
                    if (((IDomainObjectBase)noUsedCurrentEvent).MaxOccurs > InputEvents.Count
                        && (noUsedCurrentEvent as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        // Resolves to the IEvent overload, which stores the event and forwards its
                        // change notifications.
                        AddEvent(noUsedCurrentEvent);

                        ManageInputDebouncingTimeForAddedEvent(child as IInputType);

                        if (EventAdded != null)
                        {
                            EventAdded(noUsedCurrentEvent, this);
                        }

                        added = true;
                    }
                }
                else
                {
                    noUsedCurrentEvent.EventName = (child as InputType).TranslationId;
                    noUsedCurrentEvent.Key = (child as InputType).Key;
                }

                // Items are rebuilt on every InputType call, so their checked states match the
                // events.
                OnInputsContextChanged();
                
            }

            return added;
        }

        /// <summary>
        /// Derives a debouncing time from encodersteps and encodermaxspeed and hides each parameter
        /// it sets.
        /// </summary>
        void ManageInputDebouncingTimeForAddedEvent(IInputType input)
        {
            if (input.ContainsKey("debouncingtime"))
            {
                var inputdebouncingtimeTemp = input["debouncingtime"] as IParam<int>;
                // The double steps value is truncated to long before scaling, and integer division
                // follows. Steps 2.5 and max speed 1000 give 2 * 1000000 / 1000 / 2 = 1000. A max
                // speed of zero throws DivideByZeroException.
                inputdebouncingtimeTemp.Value = (int)((long)(_params["encodersteps"] as IParam<double>).Value * 1000000 / (_params["encodermaxspeed"] as IParam<int>).Value / 2);
                (inputdebouncingtimeTemp as Param).HardcodedVisibilityState = VisibilityState.Not_visible;
            }

            if (input.ContainsKey("inputdebouncingtime"))
            {
                var inputdebouncingtimeTemp = input["inputdebouncingtime"] as IParam<int>;

                int value = (int)((long)(_params["encodersteps"] as IParam<double>).Value * 1000000 / (_params["encodermaxspeed"] as IParam<int>).Value / 2);
                // A computed zero is stored as is, without a lookup.
                if (value == 0)
                {
                    inputdebouncingtimeTemp.Value = value;
                }
                else
                {
                    // Here a key is taken from ItemsSource instead. Each entry's text, minus its
                    // last three characters, is parsed and compared with value / 1000.0. An exact
                    // match picks that entry, and the first larger entry picks the entry before
                    // it, which is initially the first entry. For value 1000, entries parsing to
                    // 0.5 and 1.5 select the 0.5 entry. Unparsable entries are skipped, and if
                    // nothing matches or is larger, Value stays unchanged.
                    var prevPair = inputdebouncingtimeTemp.ItemsSource.First();
                    foreach (var pair in inputdebouncingtimeTemp.ItemsSource)
                    {
                        double timeInMs;
                        if (double.TryParse(pair.Value.Substring(0, pair.Value.Length - 3), out timeInMs)) 
                        {
                            if (timeInMs > value / 1000.0)
                            {
                                inputdebouncingtimeTemp.Value = prevPair.Key;
                                break;
                            }
                            else if (timeInMs == value / 1000.0)
                            {
                                inputdebouncingtimeTemp.Value = pair.Key;
                                break;
                            }
                            prevPair = pair;
                        }
                    }
                }

                (inputdebouncingtimeTemp as Param).HardcodedVisibilityState = VisibilityState.Not_visible;
            }
        }

        /// <summary>
        /// Makes both debouncing parameters editable again once the input has no encoder event.
        /// </summary>
        void ManageInputDebouncingTimeForRemovedEvent(IInputType input)
        {
            if (input.ContainsKey("debouncingtime"))
            {
                (input["debouncingtime"] as Param).HardcodedVisibilityState = VisibilityState.Enabled;
            }

            if (input.ContainsKey("inputdebouncingtime"))
            {
                (input["inputdebouncingtime"] as Param).HardcodedVisibilityState = VisibilityState.Enabled;
            }
        }

        /// <summary>
        /// удаление события ( без каких либо эффектов связанных с объектами модели ( например IO ))
        /// </summary>
        /// <param name="child">вход задачи</param>
        public void RemoveEvent(object child)
        {
            // Objects that are not InputType are ignored.
            if (child is InputType)
            {
                // проверяем , есть ли в этой задаче уже событие с таким именем
                var noUsedCurrentEvent = InputEvents.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                // Calls the IEvent overload only when an event refers to the input.
                if (noUsedCurrentEvent != null)
                {
                    RemoveEvent(noUsedCurrentEvent);
                }

                // Visibility is restored and the items are rebuilt even when no event referred to
                // the input.
                ManageInputDebouncingTimeForRemovedEvent(child as IInputType);
                OnInputsContextChanged();
            }
        }

        /// <summary>
        /// добавление события на вход или выход задачи ( для простых связей )
        /// </summary>
        /// <param name="eventItem">событие</param>
        public void AddEvent(IEvent eventItem)
        {
            if (eventItem is IInputEvtType)
            {
                (InputEvents as ICollection<IInputEvtType>).Add(eventItem as IInputEvtType);
            }

            // Every event, input or not, has its change notifications forwarded and raises an
            // atomic change.
            eventItem.ParamChangedEvent += OnNotifyParamChanged;
            eventItem.ObjectChangedEvent += OnNotifyAtomicChange;
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// удаление события ( без каких либо эффектов связанных с объектами модели ( например IO ))
        /// </summary>
        /// <param name="eventItem">событие</param>
        public void RemoveEvent(IEvent eventItem)
        {
            // EventRemoved is raised only for input events, after they leave the collection.
            if (eventItem is IInputEvtType)
            {
                (InputEvents as ICollection<IInputEvtType>).Remove(eventItem as IInputEvtType);
                if (EventRemoved != null)
                {
                    EventRemoved(eventItem, this);
                }
            }
            
            // Unsubscribing mirrors AddEvent(IEvent), so a removed event stops raising changes
            // through this object.
            eventItem.ParamChangedEvent -= OnNotifyParamChanged;
            eventItem.ObjectChangedEvent -= OnNotifyAtomicChange;
            InvokeAtomicChangeEvent(false, false);
        }

        #region IEventsCollectionContainer Members

        /// <summary>
        /// Returns a single collection holding a copy of InputEvents taken at call time; later
        /// changes to the events do not appear in it.
        /// </summary>
        public ObservableCollection<ObservableCollection<IEvent>> GetEventsCollections()
        {
            return new ObservableCollection<ObservableCollection<IEvent>>
            {
                new ObservableCollection<IEvent>(InputEvents)
            };
        }

        #endregion
    }
}
