/*
 * Keeps a protocol index field element in step with the task's protocol index list and channel
 * set, and tracks which channel or fieldbus it references. The constructor finds the task node of
 * the owning document, shares its protocol index collection and channels, and hooks change events
 * on both. A change to the collection, to the channels, or to any protocol index's selected
 * channel rebuilds the list of referred channels. That rebuild makes the stored protocol index
 * reference point at a listed item, falling back to the first one, and then sets SelectedChannel,
 * which writes a fresh reference. The handlers stay attached until Dispose removes them.
 */
namespace DomainObjects.PluginObjects.OutputDataformat
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using DomainObjects.Base;
    using DomainObjects.HelpersExPlugin;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using Common.Interfaces.Job;
    using Common.Interfaces.Job.Base;
    using DomainObjectsInterfaces.Interfaces.Job;
    using global::System.Xml.Schema;

    public class ProtocolIndexFieldType : DomainObjectBase, IProtocolIndexFieldType
    {
        #region constants

        /// <summary>
        /// Used both by the short constructor and by GetElementName, so the default construction
        /// and the serialized element name agree.
        /// </summary>
        private const string ELEMENT_NAME = "protocolindexfieldtype";

        #endregion

        #region fields

        /// <summary>
        /// Starts as an empty private collection; the constructor swaps in the task's own list when
        /// the task has one, so edits to that list reach this object through its change events.
        /// </summary>
        private readonly ISerializableObservableCollection<IProtocolIndexType> _protocolIndexChannels = new SerializableObservableCollection<IProtocolIndexType>();

        private IChannelType _channelsContext;

        /// <summary>
        /// Holds the last item given to SelectedChannel; it is replaced only by a non-null value
        /// that differs by Equals.
        /// </summary>
        private object _selectedChannel;

        #endregion

        #region constructors

        public ProtocolIndexFieldType(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        public ProtocolIndexFieldType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // Created before the task lookup, so the rebuild started by the ChannelsContext setter
            // below has a list to clear.
            AllProtocolIndexReferredChannels = new SerializableObservableCollection<object>();

            // The task node is found by XPath from the document root. When it has no protocol
            // index list, ChannelsContext stays null, no handlers are attached and the referred
            // channel list stays empty.
            if (((doc.DocumentElement.SelectSingleNode("//job/task")) as ITaskType).ProtocolIndexChannels != null)
            {
                _protocolIndexChannels = ((doc.DocumentElement.SelectSingleNode("//job/task")) as ITaskType).ProtocolIndexChannels;
                // Setting the property rather than the field attaches the channel handler and runs
                // a first rebuild of the referred channels.
                ChannelsContext = ((doc.DocumentElement.SelectSingleNode("//job/task")) as ITaskType).Channels;
                // Hooks the shared collection and every protocol index in it, so later edits to
                // them also rebuild the referred channel list.
                ProtocolIndexSubscription();
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Rebuilt by OnChannelsContextChanged. It holds OutputChannelReferenceItem entries whose
        /// Item is a channel or fieldbus that some protocol index uses as its source.
        /// </summary>
        public ObservableCollection<object> AllProtocolIndexReferredChannels { get; set; }
        
        public IChannelType ChannelsContext
        {
            get
            {
                return _channelsContext;
            }

            set
            {
                // The old context is unhooked first, so a replaced channel set no longer triggers
                // rebuilds of this object.
                if (_channelsContext != null)
                {
                    _channelsContext.CollectionChanged -= ChannelsCollectionChanged;
                }

                _channelsContext = value;
                
                if (_channelsContext != null)
                {
                    _channelsContext.CollectionChanged += ChannelsCollectionChanged;
                }

                // Rebuilds even when the new value is null; in that case the rebuild just empties
                // the referred channel list.
                OnChannelsContextChanged();

                RaisePropertyChanged("ChannelsContext");
            }
        }

        public IFieldbusType FieldbusContext
        {
            get
            {
                // This returns null when no protocol index matches the reference key.
                // ProtocolIndexChannel then returns null and so does this getter.
                var protocolIndexChannel = ProtocolIndexChannel;
                return protocolIndexChannel != null ? protocolIndexChannel.FieldbusContext : null;
            }
        }

        public object SelectedChannel
        {
            get
            {
                return _selectedChannel;
            }

            set
            {   
                // A null value or one equal to the current selection is ignored, so selecting the
                // same item twice creates only one reference element.
                if (value != null && !value.Equals(_selectedChannel))
                {
                    _selectedChannel = value;
                    var protocolIndexRefItem = new ProtocolIndexReferenceType((OwnerDocument as IExtendedXmlDocument), _baseSchema);
                    // The value must be an IOutputChannelReferenceItem whose Item exposes a
                    // ParamId; that id becomes the key of the new reference.
                    protocolIndexRefItem.RefKey = ((value as IOutputChannelReferenceItem).Item as IParamId).ParamId;
                    AddSubscription(protocolIndexRefItem);
                    ProtocolIndexReference = protocolIndexRefItem;
                    RaisePropertyChanged("SelectedChannel");
                }
            }
        }

        public IProtocolIndexType ProtocolIndexChannel
        {
            get
            {
                // Finds the protocol index whose ParamId equals the stored reference key. With no
                // match it returns null, and FieldbusContext passes that null on.
                if (_protocolIndexChannels.Any(protocolIndex => protocolIndex.ParamId == ((this.ProtocolIndexReference.RefKey))))
                {
                    return _protocolIndexChannels.First(protocolIndex => protocolIndex.ParamId == ((this.ProtocolIndexReference.RefKey)));
                }
                return null;
            }
        }

        public IProtocolIndexReferenceType ProtocolIndexReference
        {
            get
            {
               // Stored in the base class parameter map; the as cast yields null when the stored
               // entry is of another type.
               return _params["protocolindexreference"] as IProtocolIndexReferenceType;
            }

            set
            {
                _params["protocolindexreference"] = value;
                RaisePropertyChanged("ProtocolIndexReference");
            }
        }

        public string NoIndexString
        {
            get
            {
                // The getter and the setter both need the noindexstring entry to be a
                // Param<string>; otherwise the as cast gives null and the Value access throws.
                return (_params["noindexstring"] as Param<string>).Value;
            }

            set
            {
                (_params["noindexstring"] as Param<string>).Value = value;
                 RaisePropertyChanged("NoIndexString");
            }
        }

        public ICodeCuttingType FieldCuttingPattern
        {
            get
            {
                // Unlike the other accessors, this one checks for the key first, so a missing
                // cutting pattern reads as null instead of an error.
                if (_params.ContainsKey("fieldcuttingpattern"))
                {
                    return _params["fieldcuttingpattern"] as ICodeCuttingType;
                }
                return null;
            }

            set
            {
                _params["fieldcuttingpattern"] = value;
                RaisePropertyChanged("FieldCuttingPattern");
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Removing before adding leaves exactly one handler on the collection and on each protocol
        /// index, so calling this again does not double the rebuilds.
        /// </summary>
        public void ProtocolIndexSubscription()
        {
            ((INotifyCollectionChanged)_protocolIndexChannels).CollectionChanged -= ChannelsCollectionChanged;
            ((INotifyCollectionChanged)_protocolIndexChannels).CollectionChanged += ChannelsCollectionChanged;
            foreach (var protocolIndexChannel in _protocolIndexChannels)
            {
                protocolIndexChannel.SelectedChannelChanged -= ProtocolIndexChannelOnSelectedChannelChanged;
                protocolIndexChannel.SelectedChannelChanged += ProtocolIndexChannelOnSelectedChannelChanged;
            }
        }

        /// <summary>
        /// Any protocol index that changes its selected channel triggers a full rebuild; neither
        /// argument is used.
        /// </summary>
        private void ProtocolIndexChannelOnSelectedChannelChanged(object arg1, IProtocolIndexType arg2)
        {
            OnChannelsContextChanged();
        }

        /// <summary>
        /// Shared by the channel context and the protocol index collection. It rehooks every
        /// protocol index, so newly added ones get the handler exactly once, and then rebuilds.
        /// </summary>
        private void ChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var protocolIndexChannel in _protocolIndexChannels)
            {
                protocolIndexChannel.SelectedChannelChanged -= ProtocolIndexChannelOnSelectedChannelChanged;
                protocolIndexChannel.SelectedChannelChanged += ProtocolIndexChannelOnSelectedChannelChanged;
            }
            OnChannelsContextChanged();
        }

        private void OnChannelsContextChanged()
        {
            // Cleared first so each rebuild starts from nothing; with a null context the list
            // stays empty.
            AllProtocolIndexReferredChannels.Clear();

            if (ChannelsContext != null)
            {
                foreach (var channel in ChannelsContext.InputChannelsProtocolIndexSet)
                {
                    var protocolRefItem = new OutputChannelReference((OwnerDocument as IExtendedXmlDocument), _baseSchema);
                    var refItem = new OutputChannelReferenceItem()
                        {
                            IsChecked = protocolRefItem != null,
                            Item = channel,
                            ChannelReference = protocolRefItem
                        };
                    // Keeps only channels that some protocol index names as its source. Example:
                    // with input channels of ParamId 1, 2 and 3 and protocol indexes sourced from
                    // 2 and 3, the list gets the items for 2 and 3.
                    if (_protocolIndexChannels.Any(protocolIndex => protocolIndex.SourceChannelReference.RefKey == (channel.ParamId)))
                    {
                        AllProtocolIndexReferredChannels.Add(refItem);
                    }
                }

                // Fieldbuses come from the first protocol index's fieldbus context and are
                // filtered the same way, so they are appended after the channels.
                if (_protocolIndexChannels != null && _protocolIndexChannels.Any() && _protocolIndexChannels.First().FieldbusContext != null)
                {
                    foreach (var fieldbus in _protocolIndexChannels.First().FieldbusContext.AllFieldbuses)
                    {
                        var protocolRefItem = new OutputChannelReference((OwnerDocument as IExtendedXmlDocument), _baseSchema);
                        var refItem = new OutputChannelReferenceItem()
                            {
                                IsChecked = protocolRefItem != null,
                                Item = fieldbus,
                                ChannelReference = protocolRefItem
                            };
                        if (_protocolIndexChannels.Any(protocolIndex => protocolIndex.SourceChannelReference.RefKey == fieldbus.ParamId))
                        {
                            AllProtocolIndexReferredChannels.Add(refItem);
                        }
                    }
                }

                if (AllProtocolIndexReferredChannels.Any())
                {
                    // When the stored reference key matches no listed item, a new reference
                    // pointing at the first listed item replaces the stored one.
                    if (AllProtocolIndexReferredChannels.Cast<IOutputChannelReferenceItem>().All(channel => (((channel.Item) as IParamId).ParamId != ProtocolIndexReference.RefKey)))
                    {
                        ProtocolIndexReference = new ProtocolIndexReferenceType((OwnerDocument as IExtendedXmlDocument), _baseSchema);
                        ProtocolIndexReference.RefKey = ((AllProtocolIndexReferredChannels.Cast<IOutputChannelReferenceItem>().FirstOrDefault().Item) as IParamId).ParamId;
                    }
                }

                // Either selection goes through the SelectedChannel setter, which writes a new
                // reference for the chosen item's key. When the list is empty, nothing is
                // selected.
                if (AllProtocolIndexReferredChannels.Cast<IOutputChannelReferenceItem>().Any(channel => (((channel.Item) as IParamId).ParamId != ProtocolIndexReference.RefKey)))
                {
                    SelectedChannel = AllProtocolIndexReferredChannels.Cast<IOutputChannelReferenceItem>().First(channel => (((channel.Item) as IParamId).ParamId == ProtocolIndexReference.RefKey));
                }
                else
                {
                    if (AllProtocolIndexReferredChannels.Any())
                    {
                        SelectedChannel = AllProtocolIndexReferredChannels.First();
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only a channel or a fieldbus; for anything else it returns false and changes
        /// nothing.
        /// </summary>
        public bool SetSourceChannelReference(object child)
        {
            if (child is IChannel || child is IFieldbus)
            {
               IProtocolIndexReferenceType protocolIndexReference = new ProtocolIndexReferenceType((OwnerDocument as IExtendedXmlDocument), _baseSchema);
                // An incompatible child still replaces the stored reference, but the new reference
                // keeps its default key.
                if (protocolIndexReference.IsCompatible(child as IDomainObject))
                {
                    protocolIndexReference.RefKey = (child as IParamId).ParamId;
                }
                ProtocolIndexReference = protocolIndexReference;
                AddSubscription(protocolIndexReference);      
                InvokeAtomicChangeEvent(false);
                return true;
            }
            return false;
        }

        protected override string GetXsdTypeName()
        {
            // The schema type name used by the base class; it differs in letter case from the
            // element name.
            return "protocolIndexFieldType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// Unhooks every handler this instance attached. The protocol index list is the task's
        /// own, so it is left as it is.
        /// </summary>
        public void Dispose()
        {
            foreach (var protocolIndexChannel in this._protocolIndexChannels)
            {
                protocolIndexChannel.SelectedChannelChanged -= ProtocolIndexChannelOnSelectedChannelChanged;
            }
            ((INotifyCollectionChanged)_protocolIndexChannels).CollectionChanged -= ChannelsCollectionChanged;
            if (_channelsContext != null)
            {
                _channelsContext.CollectionChanged -= ChannelsCollectionChanged;
            }
        }

        public void CheckCuttingPattern()
        {
            // Requires FieldCuttingPattern to be set. For a generic cutting pattern, the mode is
            // reset to the first key of its enum source.
            if (FieldCuttingPattern.Item is IGenericCuttingType)
            {
                FieldCuttingPattern.CuttingMode = FieldCuttingPattern.EnumSource.First().Key;
            }
        }

        #endregion
    }
}
