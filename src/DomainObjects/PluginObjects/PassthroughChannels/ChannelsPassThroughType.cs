/*
 * Models a channels passthrough node as a domain object whose state lives in the base class's
 * _params map: one source channel reference, a list of output channel references and an ordered
 * list of message fields, written to XML by PreSerialize. Once ChannelsContext (and optionally
 * FieldbusContext) is assigned, any collection change in them rebuilds two lists of checkable
 * items, input candidates and output candidates, from the visible channels and fieldbuses. Ticking
 * or unticking an item adds or removes the matching output reference, and choosing SelectedChannel
 * replaces the source reference. Most edits subscribe or unsubscribe the touched child and raise
 * an atomic change event through the base class, and every change to the message field collection
 * renumbers the fields.
 */
namespace DomainObjects.PluginObjects.PassthroughChannels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Xml;
    using System.Xml.Schema;

    using ApplicationDiagnostics;
    using Common.Enums;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using Common.Interfaces.Job;
    using Common.Interfaces.Job.Base;
    using DomainObjects.Base;
    using DomainObjects.PluginObjects.OutputDataformat;
    using DomainObjects.HelpersExPlugin;

    /// <summary>
    /// Channels passthrough node.
    /// </summary>
    public class ChannelsPassThroughType : DomainObjectBase, IChannelsPassThroughType, IMessageType
    {
        #region Constants and Fields
        
        /// <summary>
        /// Element name.
        /// </summary>
        private const string ELEMENT_NAME = "channelspassthrough";

        /// <summary>
        /// Item name of ID net channels.
        /// </summary>
        private const string ID_NET_CHANNELS = "idnetchannel";

        /// <summary>
        /// Field type element name of address message fields.
        /// </summary>
        private const string ADDRESS_MESSAGE_FIELD = "passthroughaddressfieldtype";

        /// <summary>
        /// Key
        /// </summary>
        private int _key;

        /// <summary>
        /// Channel context.
        /// </summary>
        private IChannelType _channelsContext;
        
        /// <summary>
        /// Fieldbus context.
        /// </summary>
        private IFieldbusType _fieldbusContext;

        /// <summary>
        /// SelectedChannel
        /// </summary>
        private object _selectedChannel;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of ChannelsPassThroughType
        /// </summary>
        /// <param name="doc">XmlDocument</param>
        /// <param name="schema">XmlSchema</param>
        public ChannelsPassThroughType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            (_params["messagefield"] as ObservableCollection<IPassThroughMessageFieldType>).CollectionChanged += onFieldsCollectionChanged;

            // The statement just above needs the base constructor to have stored an
            // ObservableCollection of message fields under "messagefield", otherwise the cast
            // yields null and the subscription throws; from then on every add, remove or insert
            // renumbers the fields. These two assignments leave parameter-change notification
            // switched on when construction ends.
            IsEnabledParamChangedNotification = false;
            IsEnabledParamChangedNotification = true;

            // Both item lists start empty; within this class only OnChannelsContextChanged fills
            // them, after ChannelsContext has been set.
            OutputChannelReferenceItems = new ObservableCollection<object>();
            InputChannelReferenceItems = new ObservableCollection<object>();
        }

        /// <summary>
        /// Uses the fixed element name channelspassthrough as the XML node name.
        /// </summary>
        public ChannelsPassThroughType(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The input item currently chosen as the node's source; setting it rebuilds
        /// SourceChannelReference from the item's channel.
        /// </summary>
        public object SelectedChannel
        {
            get
            {
                return _selectedChannel;
            }

            set
            {
                // A null value is ignored, so the previous selection and source reference stay as
                // they are.
                if (value != null)
                {
                    _selectedChannel = value;

                    // The value must be an IOutputChannelReferenceItem whose Item implements
                    // IParamId, otherwise the as-casts give null and this line throws; a fresh
                    // reference keyed by that channel's ParamId is created and subscribed on every
                    // set.
                    OutputChannelReference refType = new OutputChannelReference((IExtendedXmlDocument)OwnerDocument, _baseSchema) {RefKey = (((object)value as IOutputChannelReferenceItem).Item as IParamId).ParamId};
                    this.AddSubscription(refType);

                    // The SourceChannelReference setter only stores the new object when its RefKey
                    // differs; selecting the channel that is already the source, for example key 7
                    // over an existing key 7, keeps the old reference object and raises nothing
                    // there.
                    SourceChannelReference = refType;

                    // If an input item already holds an output reference with the new source key,
                    // it is unticked; when that raises IsCheckedChanged, EventItemIsCheckedChanged
                    // removes the output reference, so the channel does not stay both source and
                    // output.
                    if (InputChannelReferenceItems.Cast<IOutputChannelReferenceItem>().Any(refItem => refItem.ChannelReference != null && refItem.ChannelReference.RefKey == SourceChannelReference.RefKey))
                    {
                        InputChannelReferenceItems.Cast<IOutputChannelReferenceItem>().First(refItem => refItem.ChannelReference != null && refItem.ChannelReference.RefKey == SourceChannelReference.RefKey).IsChecked = false;
                    }

                    // Address message fields are dropped only when the selection is an IChannel
                    // whose ItemName is not idnetchannel; fieldbus items and idnetchannel channels
                    // keep them. The hard cast to ISubordinateChild throws if the channel does not
                    // implement it.
                    if (_selectedChannel is IOutputChannelReferenceItem && (_selectedChannel as IOutputChannelReferenceItem).Item is IChannel
                        && ((ISubordinateChild)((_selectedChannel as IOutputChannelReferenceItem).Item as IChannel)).ItemName != ID_NET_CHANNELS)
                    {
                        this.ClearAddressMessages();
                    }

                    // Raised for every non-null set, even when the source reference itself was
                    // left unchanged.
                    RaisePropertyChanged("SelectedChannel");
                }
            }
        }
        /// <summary>
        /// Gets or sets Key.
        /// </summary>
        public int Key
        {
            get
            {
                return _key;
            }

            set
            {
                _key = value;
                // Raises the notification on every set, including when the value is unchanged.
                RaisePropertyChanged("Key");
            }
        }

        /// <summary>
        /// Gets or sets SourceChannelReference.
        /// </summary>
        public IOutputChannelReferenceType SourceChannelReference
        {
            get
            {
                // Returns null if the stored parameter is missing or of another type.
                return _params["sourcechannelreference"] as IOutputChannelReferenceType;
            }

            set
            {
                // Both the stored reference and the new value must be non-null, since their RefKey
                // values are read directly; equal keys make the assignment a no-op.
                if ((_params["sourcechannelreference"] as IOutputChannelReferenceType).RefKey != value.RefKey)
                {
                    _params["sourcechannelreference"] = value;
                    // Only a real change of the source key reaches the atomic change event and the
                    // property notification.
                    InvokeAtomicChangeEvent(false, false);
                    RaisePropertyChanged("SourceChannelReference");
                }
            }
        }

        public ISerializableObservableCollection<IPassThroughMessageFieldType> MessageFields
        {
            get
            {
                // A hard cast: the stored collection must be a SerializableObservableCollection,
                // otherwise reading this property throws InvalidCastException.
                return (SerializableObservableCollection<IPassThroughMessageFieldType>)_params["messagefield"];
            }

            set
            {
                _params["messagefield"] = value;
            }
        }

        /// <summary>
        /// Gets or sets OutputChannelReferences.
        /// </summary>
        public ObservableCollection<IOutputChannelReferenceType> OutputChannelReferences
        {
            get
            {
                return _params["outputchannelreference"] as ObservableCollection<IOutputChannelReferenceType>;
            }

            set
            {
                _params["outputchannelreference"] = value;
                RaisePropertyChanged("OutputChannelReferences");
            }
        }

        /// <summary>
        /// Gets or sets Context for channel type.
        /// </summary>
        public IChannelType ChannelsContext
        {
            get
            {
                return _channelsContext;
            }

            set
            {
                // Detaches from the previous context before switching so its changes no longer
                // rebuild this node's item lists.
                if (_channelsContext != null)
                {
                    _channelsContext.CollectionChanged -= ChannelsCollectionChanged;
                }

                _channelsContext = value;

                if (_channelsContext != null)
                {
                    _channelsContext.CollectionChanged += ChannelsCollectionChanged;
                }

                // Rebuilds both item lists right away; assigning null leaves the old items in
                // place because OnChannelsContextChanged returns early without a channels context.
                this.OnChannelsContextChanged();
                RaisePropertyChanged("ChannelsContext");
            }
        }

        /// <summary>
        /// Gets or sets Context for fieldbus type.
        /// </summary>
        public IFieldbusType FieldbusContext
        {
            get
            {
                return _fieldbusContext;
            }
            set
            {
                // Shares ChannelsCollectionChanged with ChannelsContext, so a fieldbus list change
                // also triggers a full rebuild.
                if (_fieldbusContext != null)
                {
                    _fieldbusContext.CollectionChanged -= ChannelsCollectionChanged;
                }

                _fieldbusContext = value;

                if (_fieldbusContext != null)
                {
                    _fieldbusContext.CollectionChanged += ChannelsCollectionChanged;
                }

                // Fieldbus items are only listed when ChannelsContext is also set, because the
                // rebuild stops early without it.
                OnChannelsContextChanged();
                RaisePropertyChanged("FieldbusContext");
            }
        }

        /// <summary>
        /// Gets or sets Context for analysis result type.
        /// </summary>
        public IResultAnalysisType AnalysisContext { get; set; }

        /// <summary>
        /// Gets or sets IptsContext.
        /// </summary>
        public ObservableCollection<IImageProcessingToolType> IptsContext { get; set; }

        /// <summary>
        /// Checkable items built from the data format channels and, when a fieldbus context exists,
        /// from the fieldbuses.
        /// </summary>
        public ObservableCollection<object> OutputChannelReferenceItems { get; set; }

        /// <summary>
        /// Checkable items built from the passthrough input channels and the fieldbuses;
        /// SelectedChannel is chosen from this list.
        /// </summary>
        public ObservableCollection<object> InputChannelReferenceItems { get; set; }

        #endregion

        #region Implementation of IMessageType

        /// <summary>
        /// Gets ItemName.
        /// </summary>
        public string ItemName
        {
            get
            {
                // Fixed name reported through IMessageType, independent of the XML element name.
                return "PassthroughNode";
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Called, when property of child element changed.
        /// If that property corresponds to an analysis result label, that property is bound to this result label.
        /// All previously bound properties of that kind are reset, so this field never points to something not existing any more.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void childFieldPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes of ReferencedLabel are handled; the field is moved from its old label's
            // ReferedFields to the new label's list.
            if (e.PropertyName == "ReferencedLabel")
            {
                if (sender is IExpressionIdToolFieldType)
                {
                    var item = sender as IExpressionIdToolFieldType;

                    // Only the first label found containing the field is cleaned, so a field
                    // listed under two labels keeps one stale entry; with no AnalysisContext
                    // nothing is removed.
                    if (AnalysisContext != null && AnalysisContext.ExpressionType.Labels.Any(s => s.ReferedFields.Contains(item)))
                    {
                        AnalysisContext.ExpressionType.Labels.First(s => s.ReferedFields.Contains(item)).ReferedFields.Remove(item);
                    }

                    if (item.ReferencedLabel != null)
                    {
                        // A null ReferencedLabel just unbinds the field without adding it
                        // anywhere.
                        item.ReferencedLabel.ReferedFields.Add(item);
                    }

                    // Returns so that a sender matching both interfaces is handled only by the id
                    // branch.
                    return;
                }
                
                // The quality-index field type follows the same unbind-then-rebind steps as the id
                // field type above.
                if (sender is IExpressionQIndexToolFieldType)
                {
                    var item = sender as IExpressionQIndexToolFieldType;

                    if (AnalysisContext != null && AnalysisContext.ExpressionType.Labels.Any(s => s.ReferedFields.Contains(item)))
                    {
                        AnalysisContext.ExpressionType.Labels.First(s => s.ReferedFields.Contains(item)).ReferedFields.Remove(item);
                    }

                    if (item.ReferencedLabel != null)
                    {
                        item.ReferencedLabel.ReferedFields.Add(item);
                    }
                }
            }
        }


        private void onFieldsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove, insert or reset renumbers all fields, so Number and ToolNumber
            // always follow the current order.
            enumerateFields();
        }


        #endregion Event Handling

        #region Public Methods     
                 
        private void enumerateFields()
        {
            // An empty collection is left as is and no numbers are assigned.
            if ((_params["messagefield"] as ObservableCollection<IPassThroughMessageFieldType>).Any())
            {
                int lineNumber = 1;

                var toolNumbers = new Dictionary<string, int>();

                foreach (var message in _params["messagefield"] as ObservableCollection<IPassThroughMessageFieldType>)
                {
                    // Number counts every field from 1 in collection order.
                    message.Number = lineNumber++;

                    // ToolNumber counts separately per FieldTypeElementName: for types A, B, A the
                    // fields get Numbers 1, 2, 3 and ToolNumbers 1, 1, 2.
                    if (!toolNumbers.Keys.Contains(message.FieldType.FieldTypeElementName))
                    {
                        toolNumbers.Add(message.FieldType.FieldTypeElementName, 1);
                    }

                    // Post-increment assigns the current count and then advances it for the next
                    // field of the same type.
                    message.ToolNumber = toolNumbers[message.FieldType.FieldTypeElementName]++;
                }
            }
        }


        private void ClearAddressMessages()
        {
            // The matching fields are copied into a separate collection first, so MessageFields is
            // not modified while it is being enumerated; each removal also triggers a renumbering.
            foreach (IPassThroughMessageFieldType message in new SerializableObservableCollection<IPassThroughMessageFieldType>(this.MessageFields.Where(message => message.FieldType.FieldTypeElementName == ADDRESS_MESSAGE_FIELD)))
            {
                MessageFields.Remove(message);
            }
        }

        /// <summary>
        /// Makes a new instance of <see cref="IPassThroughMessageFieldType"/>.
        /// </summary>
        /// <returns></returns>
        public IPassThroughMessageFieldType GetMessageField()
        {
            // Creates a message field bound to this node's document and schema but does not add
            // it; callers pass it to AddMessageField or InsertMessageField.
            return new PassThroughMessageFieldType("messagefield", (IExtendedXmlDocument)OwnerDocument, _baseSchema);
        }

        #endregion
        #region Serialization and parsing

        #region XML parsing mapping

        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            
            // Writes one child element per parameter key; the element order follows the
            // enumeration order of _params.Keys.
            foreach (string key in _params.Keys)
            {
                // Integer, boolean and string parameters each become a child element named after
                // their key, serialized by the parameter itself.
                var param = _params[key] as Param<int>;
                if (param != null)
                {
                    var sub = xmlDoc.CreateElement(key);
                    param.Serialize(xmlDoc, sub);
                    element.AppendChild(sub);
                }

                // The int and bool checks are separate if statements, not part of the else chain
                // that follows.
                var boolParam = _params[key] as Param<bool>;
                if (boolParam != null)
                {
                    var sub = xmlDoc.CreateElement(key);
                    boolParam.Serialize(xmlDoc, sub);
                    element.AppendChild(sub);
                }

                var stringParam = _params[key] as Param<string>;
                if (stringParam != null)
                {
                    var sub = xmlDoc.CreateElement(key);
                    stringParam.Serialize(xmlDoc, sub);
                    element.AppendChild(sub);
                }

                else if (_params[key] is ObservableCollection<IPassThroughMessageFieldType>)
                {
                    // The message field collection is written as one element per field, each named
                    // after the key.
                    SerializeParamSet<IPassThroughMessageFieldType>(xmlDoc, element, key);
                }

                else if (_params[key] is ObservableCollection<IOutputChannelReferenceType>)
                {
                    // Output channel references are written as repeated elements named after their
                    // key.
                    SerializeChannelReferences(xmlDoc, element, key);
                }

                else if (_params[key] is IOutputChannelReferenceType)
                {
                    // The single source reference is written as one element.
                    SerializeSourceChannelReferences(xmlDoc, element, key);
                }

                else
                {
                    // Parameter types without a branch here are not written; only a verbose log
                    // entry records the key and type.
                    log(
                        logLevels.Verbose, 
                        SERIALIZE_LOG_MESSAGE, 
                        new object[] { GetType().Name, key, _params[key].GetType().ToString() });
                }
            }

            // The false result is handed back to the base class's serialization.
            return false;
        }

        /// <summary>
        /// Serializes a collection of domain objects into elements of the given name.
        /// </summary>
        private void SerializeParamSet<T>(XmlDocument xmlDoc, XmlElement element, string elementName)
        {
            // Each item must be an IDomainObject for the base Serialize call; an item that is not
            // arrives there as null.
            foreach (T mf in _params[elementName] as ObservableCollection<T>)
            {
                var sub = xmlDoc.CreateElement(elementName);
                Serialize(xmlDoc, sub, mf as IDomainObject);
                element.AppendChild(sub);
            }
        }

        /// <summary>
        /// Serializes a collection of channel references into outputchannelreference elements.
        /// </summary>
        private void SerializeChannelReferences(XmlDocument xmlDoc, XmlElement element, string elementName)
        {
            foreach (IOutputChannelReferenceType reference in _params[elementName] as ObservableCollection<IOutputChannelReferenceType>)
            {
                var sub = xmlDoc.CreateElement(elementName);
                Serialize(xmlDoc, sub, reference);
                element.AppendChild(sub);
            }
        }

        /// <summary>
        /// Serializes a channel reference into a sourcechannelreference element.
        /// </summary>
        private void SerializeSourceChannelReferences(XmlDocument xmlDoc, XmlElement element, string elementName)
        {
            // Writes exactly one element even when the stored reference is null, leaving Serialize
            // to handle the null.
            IOutputChannelReferenceType reference = _params[elementName] as IOutputChannelReferenceType;
            var sub = xmlDoc.CreateElement(elementName);
            Serialize(xmlDoc, sub, reference);
            element.AppendChild(sub);
        }

        /// <summary>
        /// Parses a collection of channel references from outputchannelreference fields.
        /// </summary>
        private void ParseChannelReferences(XmlElement element, string name)
        {
            var references = _params[name] as ObservableCollection<IOutputChannelReferenceType>;
            // Notifications are suspended while the list is cleared and refilled so the rebuild
            // does not raise one change per item.
            IsEnabledParamChangedNotification = false;
            references.Clear();

            // Selects direct child elements with the given name; with none found, the collection
            // is left empty.
            XmlNodeList nodes = element.SelectNodes(name);
            if (nodes != null && nodes.Count != 0)
            {
                foreach (XmlNode node in nodes)
                {
                    var t = node as XmlElement;

                    // Each element gets a new reference bound to this node's document and schema,
                    // filled by the base Parse before it is added.
                    var reference = new OutputChannelReference((IExtendedXmlDocument)OwnerDocument, _baseSchema);
                    
                    Parse(t, reference);
                    references.Add(reference);
                }
            }

            // Notification is switched on again after parsing, whatever its state was before.
            IsEnabledParamChangedNotification = true;
        }

        #endregion

        /// <summary>
        /// GetXsdTypeName
        /// </summary>
        protected override string GetXsdTypeName()
        {
            // Name of the XSD type used for this node in the schema.
            return "channelsPassThroughType";
        }

        protected override string GetElementName()
        {
            // Must match the name used in the constructor chain and in the serialized XML.
            return ELEMENT_NAME;
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Trys to add an output channel reference to the collection by its param id.
        /// Changes nothing, if one has already added this channel.
        /// </summary>
        /// <param name="paramId">
        /// Param id of the channel to be added.
        /// </param>
        public void AddOutputChannelReferenceWithCheck(int paramId)
        {
            // All is true on an empty collection, so the first reference is always added; a
            // ParamId already present leaves everything unchanged.
            if (OutputChannelReferences.All(s => s.RefKey != paramId))
            {
                // The new reference is subscribed and its parameter and object change events are
                // forwarded to this node, then one atomic change is raised.
                var result = new OutputChannelReference((IExtendedXmlDocument)OwnerDocument, _baseSchema) { RefKey = paramId };
                OutputChannelReferences.Add(result);
                this.AddSubscription(result);

                result.ParamChangedEvent += OnNotifyParamChanged;
                result.ObjectChangedEvent += OnNotifyAtomicChange;
                InvokeAtomicChangeEvent(false, false);
            }
        }

        /// <summary>
        /// Removes an output channel reference from the collection.
        /// </summary>
        /// <param name="reference">
        /// Element to be deleted.
        /// </param>
        public void RemoveChannelReference(IOutputChannelReferenceType reference)
        {
            // The reference must be an OutputChannelReference, because the object change handler
            // is detached through a cast that throws for any other type.
            OutputChannelReferences.Remove(reference);
            this.RemoveSubscription(reference);
            reference.ParamChangedEvent -= OnNotifyParamChanged;
            (reference as OutputChannelReference).ObjectChangedEvent -= OnNotifyAtomicChange;
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Removes more than one output channel references from the collection.
        /// </summary>
        /// <param name="reference">
        /// Element to be deleted.
        /// </param>
        public void RemoveChannelReferences(IEnumerable<IOutputChannelReferenceType> reference)
        {
            // Removes and unsubscribes each reference but leaves its change event handlers
            // attached, and raises only one atomic change for the whole batch. Passing
            // OutputChannelReferences itself would modify it while it is being enumerated.
            foreach (IOutputChannelReferenceType refType in reference)
            {
                OutputChannelReferences.Remove(refType);
                this.RemoveSubscription(refType);
            }

            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Switches the input channel of channels passthrough.
        /// </summary>
        /// <param name="child">
        /// Element to be added.
        /// </param>
        public bool SetSourceChannelReference(object child)
        {
            // Makes the given channel or fieldbus the source; any other object is ignored and
            // false is returned.
            bool hasCreatedChanel = false;
            if (child is IChannel || child is IFieldbus)
            {
                // An existing output reference with the same ParamId is reused as the source
                // object, so the same instance can then sit in both places.
                IOutputChannelReferenceType refType = OutputChannelReferences.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                if (refType == null)
                {
                    refType = new OutputChannelReference((IExtendedXmlDocument)OwnerDocument, _baseSchema);
                    // RefKey is only set when the reference accepts this domain object; otherwise
                    // the new reference keeps its default key.
                    if ((refType as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        refType.RefKey = (child as IParamId).ParamId;
                    }

                    // The setter only stores the reference when its RefKey differs from the
                    // current source key.
                    SourceChannelReference = refType;

                    // Subscription and the atomic change happen for a newly created reference,
                    // even if the setter above kept the old one.
                    this.AddSubscription(refType);
                    InvokeAtomicChangeEvent(false, false);
                    hasCreatedChanel = true;
                }
                else 
                {
                    // For a reused reference the key is set again when compatible; it already
                    // equals the ParamId found above.
                    if ((refType as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        refType.RefKey = (child as IParamId).ParamId;
                    }

                    SourceChannelReference = refType;                 
                }

                // Rebuilds the item lists so check states and the selected source reflect the new
                // reference set.
                OnChannelsContextChanged();
            }

            // True only when a new reference object was created for the source.
            return hasCreatedChanel;
        }

        /// <summary>
        /// Adds a reference to a new channel to the collection.
        /// </summary>
        /// <param name="child">
        /// Element to be added.
        /// </param>
        public bool AddChannelReference(object child)
        {
            bool hasCreatedChanel = false;
            // A channel or fieldbus that is currently the source is never added as an output;
            // SourceChannelReference must be non-null here.
            if ((child is IChannel && (child as IChannel).ParamId != SourceChannelReference.RefKey) || (child is IFieldbus && (child as IFieldbus).ParamId != SourceChannelReference.RefKey))
            {
                IOutputChannelReferenceType refType = OutputChannelReferences.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                if (refType == null)
                {
                    refType = new OutputChannelReference((IExtendedXmlDocument) OwnerDocument, _baseSchema);
                    // An incompatible child still gets a reference added, but with the default
                    // RefKey.
                    if ((refType as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        refType.RefKey = (child as IParamId).ParamId;    
                    }
                    
                    // Adds the reference and subscribes it; unlike
                    // AddOutputChannelReferenceWithCheck, its change events are not forwarded.
                    OutputChannelReferences.Add(refType);
                    this.AddSubscription(refType);

                    InvokeAtomicChangeEvent(false, false);
                    hasCreatedChanel = true;
                }
                else 
                {
                    // An existing reference with this ParamId is only re-keyed, so no duplicate is
                    // created.
                    if ((refType as IReferencable).IsCompatible(child as IDomainObject))
                    {
                        refType.RefKey = (child as IParamId).ParamId;
                    }
                }

                // Rebuilds the item lists, which replaces every item object, including the one
                // whose tick called this method.
                OnChannelsContextChanged();
            }

            return hasCreatedChanel;
        }

        /// <summary>
        /// Removes a reference to an existing channel from the collection.
        /// </summary>
        /// <param name="child">
        /// Element to be removed.
        /// </param>
        public void RemoveChannelReference(object child)
        {
            // Only channels and fieldbuses are handled; when no reference has the child's ParamId,
            // nothing changes and no rebuild happens.
            if (child is IChannel || child is IFieldbus)
            {
                if (OutputChannelReferences.Any(s => s.RefKey == (child as IParamId).ParamId))
                {
                    // Only the first reference with a matching key is removed.
                    RemoveChannelReference(
                        OutputChannelReferences.First(s => s.RefKey == (child as IParamId).ParamId));
                    OnChannelsContextChanged();
                }
            }
        }

        /// <summary>
        /// Adds a message field to the collection.
        /// </summary>
        /// <param name="mf">
        /// <see cref="IMessageField"/> to be added.
        /// </param>
        public void AddMessageField(IMessageField mf)
        {
            // The field must implement IPassThroughMessageFieldType; otherwise null is added to
            // the collection.
            IPassThroughMessageFieldType pfield = mf as IPassThroughMessageFieldType;
            // Adding raises CollectionChanged, which renumbers all fields before the subscription
            // and atomic change below.
            MessageFields.Add(pfield);
            this.AddSubscription(pfield);
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Removes a message field from the collection.
        /// </summary>
        /// <param name="mf">
        /// <see cref="IMessageField"/> to be removed.
        /// </param>
        public void RemoveMessageField(IMessageField mf)
        {
            // Removing renumbers the remaining fields through the collection change handler.
            IPassThroughMessageFieldType pfield = mf as IPassThroughMessageFieldType;
            MessageFields.Remove(pfield);
            this.RemoveSubscription(pfield);
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Inserts an message field to the collection.
        /// </summary>
        /// <param name="position">
        /// Number of position where to insert.
        /// </param>
        /// <param name="mf">
        /// <see cref="IMessageField"/> to be inserted.
        /// </param>
        public void InsertMessageField(int position, IMessageField mf)
        {
            IPassThroughMessageFieldType pfield = mf as IPassThroughMessageFieldType;
            // Position is a zero-based index into MessageFields and must be within 0 to Count, or
            // Insert throws.
            MessageFields.Insert(position, pfield);
            this.AddSubscription(pfield);
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Replaces an message field in the collection.
        /// </summary>
        /// <param name="position">
        /// Number of position where to insert.
        /// </param>
        /// <param name="mf">
        /// <see cref="IMessageField"/> to be replaced.
        /// </param>
        public void ReplaceMessageField(int position, IMessageField mf)
        {
            IPassThroughMessageFieldType pfield = mf as IPassThroughMessageFieldType;
            // Moves an existing field rather than replacing it; position names the slot before the
            // item currently there.
            int oldIndex = MessageFields.IndexOf(pfield);
            MessageFields.Remove(pfield);
            // Removing shifts later items left by one, hence the correction: in [A,B,C,D], moving
            // A to position 3 gives [B,C,A,D], while moving D to position 1 gives [A,D,B,C].
            MessageFields.Insert((oldIndex < position) ? position - 1 : position, pfield);
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Triggers updates for this object, when context changes.
        /// </summary>
        private void OnChannelsContextChanged()
        {
            // Without a channels context nothing is rebuilt, even if a fieldbus context is set.
            if (ChannelsContext == null)
            {
                return;
            }

            // Handlers are detached from the old items before the lists are cleared, so discarded
            // items no longer add or remove references when ticked.
            foreach (
                OutputChannelReferenceItem item in OutputChannelReferenceItems)
            {
                item.IsCheckedChanged -= EventItemIsCheckedChanged;
            }

            foreach (
                OutputChannelReferenceItem item in InputChannelReferenceItems)
            {
                item.IsCheckedChanged -= EventItemIsCheckedChanged;
            }

            // Both lists are rebuilt from scratch; item objects held elsewhere become detached
            // copies.
            OutputChannelReferenceItems.Clear();
            InputChannelReferenceItems.Clear();

            if (ChannelsContext != null)
            {
                // Only channels whose VisibilityState is not Not_visible are offered; each must be
                // a DomainObjectBase and implement IParamId.
                foreach (
                    ISubordinateChild channel in
                        ChannelsContext.InputChannelsPassthroughSet.Where(
                            chnl => (chnl as DomainObjectBase).VisibilityState != VisibilityState.Not_visible))
                {
                    IOutputChannelReferenceType match =
                        OutputChannelReferences.FirstOrDefault(s => s.RefKey == ((IParamId) channel).ParamId);
                    // An item starts ticked when an output reference with the channel's ParamId
                    // exists; IsChecked is set before the handler is attached, so building the
                    // list adds or removes no references.
                    var item = new OutputChannelReferenceItem
                    { 
                        IsChecked= !(match == null), 
                        Item = channel, 
                        ChannelReference = match };
                    item.IsCheckedChanged += EventItemIsCheckedChanged;
                    InputChannelReferenceItems.Add(item);
                }

                foreach (
                    ISubordinateChild channel in
                        ChannelsContext.DataformatChannelsSet.Where(
                            chnl => (chnl as DomainObjectBase).VisibilityState != VisibilityState.Not_visible))
                {
                    IOutputChannelReferenceType match =
                        OutputChannelReferences.FirstOrDefault(s => s.RefKey == ((IParamId)channel).ParamId);
                    var item = new OutputChannelReferenceItem
                    {
                        IsChecked = !(match == null),
                        Item = channel, 
                        ChannelReference = match 
                    };

                    item.IsCheckedChanged += EventItemIsCheckedChanged;
                    OutputChannelReferenceItems.Add(item);
                }

                // Fieldbuses are offered in both lists through the same item object, so ticking it
                // in either list affects one shared check state.
                if (FieldbusContext != null)
                {
                    foreach (
                        IFieldbus fieldbus in
                            FieldbusContext.AllFieldbuses.Where(
                                fldbs => (fldbs as DomainObjectBase).VisibilityState != VisibilityState.Not_visible))
                    {
                        IOutputChannelReferenceType match =
                            OutputChannelReferences.FirstOrDefault(s => s.RefKey == ((IParamId)fieldbus).ParamId);
                        var item = new OutputChannelReferenceItem
                        {
                            IsChecked = !(match == null),
                            Item = fieldbus,
                            ChannelReference = match 
                        };
                        item.IsCheckedChanged += EventItemIsCheckedChanged;

                        InputChannelReferenceItems.Add(item);
                        OutputChannelReferenceItems.Add(item);
                    }
                }

                // The source is reselected from the rebuilt input list by matching ParamId against
                // the source key; this re-enters the SelectedChannel setter, which leaves the
                // source object unchanged when the keys match.
                if (InputChannelReferenceItems.Cast<IOutputChannelReferenceItem>().Any(item => (item.Item as IParamId).ParamId == this.SourceChannelReference.RefKey))
                {
                    SelectedChannel = InputChannelReferenceItems.Cast<IOutputChannelReferenceItem>().First(channel => (channel.Item as IParamId).ParamId == this.SourceChannelReference.RefKey);
                }
                else if (InputChannelReferenceItems.Cast<IOutputChannelReferenceItem>().Any())
                {
                    // With no match the first input item becomes the source; with an empty input
                    // list the previous selection is kept.
                    SelectedChannel = InputChannelReferenceItems.Cast<IOutputChannelReferenceItem>().First();
                }
            }
        }
        #region EventItem and collection changed event handling

        /// <summary>
        /// Adds or removes the channel reference of an item, when its check state changes.
        /// </summary>
        private void EventItemIsCheckedChanged(object sender, EventArgs e)
        {
            // The sender must be an OutputChannelReferenceItem, as only those are created here and
            // given this handler.
            OutputChannelReferenceItem item = sender as OutputChannelReferenceItem;
            
            // Ticking adds an output reference and unticking removes it; both paths rebuild the
            // item lists.
            if (item.IsChecked)
            {
                AddChannelReference(item.Item);
            }
            else
            {
                RemoveChannelReference(item.Item);
            }
        }

        /// <summary>
        /// Called when a channel type changes.
        /// </summary>
        private void ChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change in the channel or fieldbus collections rebuilds both item lists and
            // reselects the source.
            OnChannelsContextChanged();
        }

        #endregion

        #region Messagefield test data methods

        public void SetHardcodedDefaultConfiguration()
        {
            // Builds one data field of type passthroughdatafieldtype as a default configuration.
            var passThroughMessageFieldType = new PassThroughMessageFieldType((IExtendedXmlDocument)OwnerDocument, _baseSchema);

            passThroughMessageFieldType.FieldType.FieldTypeElementName = "passthroughdatafieldtype";

            // Adding renumbers the fields, but unlike AddMessageField this neither subscribes the
            // field nor raises an atomic change.
            MessageFields.Add(passThroughMessageFieldType);
        }
        #endregion

        #endregion

    }
}
