/*
 * Models a protocol index node that picks one source, an input channel or a fieldbus, and keeps it
 * as a keyed reference in the base parameter store. It listens to the channel context, the
 * fieldbus context, the collection of sibling protocol indexes and the visibility of the main
 * serial channel, and rebuilds the list of selectable items on each change. A channel already used
 * as source by a sibling is left out of the list unless it is this node's own source. Choosing an
 * item builds a new reference, stores it as the source and raises SelectedChannelChanged. Leaving
 * the sibling collection detaches the handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.HelpersExPlugin;
using DomainObjects.PluginObjects.OutputDataformat;
using Localization;

namespace DomainObjects.PluginObjects
{
  public class ProtocolIndexType : DomainObjectBase, IProtocolIndexType, IParamId
  {
    /// <summary>
    /// Serves both as the default node name in the short constructor and as the XML element name.
    /// </summary>
    private const string ELEMENT_NAME = "protocolindex";

    /// <summary>
    /// Name of the serial channel whose VisibilityState changes make this node rebuild its list.
    /// </summary>
    private const string SERIAL_CHANNEL_MAIN_ITEM_NAME = "Serialchannel_Main";

    private const string VISIBILITY_STATE_PROPERTY = "VisibilityState";

    private int _key;

    /// <summary>
    /// Holds an IOutputChannelReferenceItem from InputChannelReferenceItems; the setter and
    /// RefreshVisualSelectedChannel cast it to that type.
    /// </summary>
    private object _selectedChannel;

    private IChannelType _channelsContext;

    /// <summary>
    /// Sibling protocol indexes; channels that any of them use as source are kept out of this
    /// node's list.
    /// </summary>
    private ISerializableObservableCollection<IProtocolIndexType> _protocolIndexTypes;

    private IFieldbusType _fieldbusContext;

    #region Events

    /// <summary>
    /// Raised with the selected item's underlying channel or fieldbus and this node as arguments.
    /// </summary>
    public event Action<object, IProtocolIndexType> SelectedChannelChanged;

    #endregion

    #region Properties

    public object SelectedChannel {
      get {
        return _selectedChannel;
      }

      set {
        // A null value is ignored, so the previous selection stays and no event is raised.
        if (value != null) {

          _selectedChannel = value;

          // The value must be an IOutputChannelReferenceItem whose Item implements IParamId, or
          // the casts throw; a fresh reference keyed by that ParamId is built on every assignment.
          var referenceItem = new OutputChannelReference(
            OwnerDocument as IExtendedXmlDocument, _baseSchema) {
            RefKey = ((IParamId)((IOutputChannelReferenceItem)value).Item).ParamId
          };

          AddSubscription(referenceItem);

          // Goes through the SourceChannelReference setter, so the parameter is stored and the
          // atomic change event fires only when the key differs from the current one.
          SourceChannelReference = referenceItem;

          // Unchecks the first list item whose own reference already carries the new key, if there
          // is one.
          var channel = InputChannelReferenceItems.Cast<IOutputChannelReferenceItem>().Any(refItem => refItem.ChannelReference != null && refItem.ChannelReference.RefKey == SourceChannelReference.RefKey) ?
            InputChannelReferenceItems.Cast<IOutputChannelReferenceItem>().First(refItem => refItem.ChannelReference != null && refItem.ChannelReference.RefKey == SourceChannelReference.RefKey) : null;

          if (channel != null) {
            channel.IsChecked = false;
          }

          if (SelectedChannelChanged != null) {
            SelectedChannelChanged(((IOutputChannelReferenceItem)value).Item, this);
          }

          RaisePropertyChanged("SelectedChannel");
        }
      }
    }

    public ObservableCollection<object> InputChannelReferenceItems {
      get;
      set;
    }

    /// <summary>
    /// Backed by the sourcechannelreference entry of the base parameter store, which the getter
    /// casts, so that entry must hold an IOutputChannelReferenceType.
    /// </summary>
    public IOutputChannelReferenceType SourceChannelReference {
      get {
        return (IOutputChannelReferenceType)_params["sourcechannelreference"];
      }

      set {
        // Keys, not instances, are compared: assigning a new reference with the same key stores
        // nothing and raises no events. A null value throws here.
        if (
          ((IOutputChannelReferenceType)_params["sourcechannelreference"]).RefKey !=
          value.RefKey) {
          _params["sourcechannelreference"] = value;

          InvokeAtomicChangeEvent(false, false);
          RaisePropertyChanged("SourceChannelReference");
        }
      }
    }

    public int Key {
      get {
        return _key;
      }
      set {
        _key = value;
        RaisePropertyChanged("Key");
      }
    }

    public IChannelType ChannelsContext {
      get {
        return _channelsContext;
      }
      // Handlers come off the old context before going on the new one, so the node never hears one
      // context twice; unlike FieldbusContext, this setter does not rebuild the list.
      set {
        if (_channelsContext != null) {
          _channelsContext.CollectionChanged -= ChannelsCollectionChanged;

          if (_channelsContext.SerialChannels.Any(chnl => chnl.ItemName.Equals(SERIAL_CHANNEL_MAIN_ITEM_NAME)))
            _channelsContext.SerialChannels.First(chnl => chnl.ItemName.Contains("Main")).PropertyChanged -= ProtocolIndexType_PropertyChanged;
        }
        _channelsContext = value;
        if (_channelsContext != null) {
          _channelsContext.CollectionChanged += ChannelsCollectionChanged;

          // Watching the main serial channel lets a change of its visibility rebuild the list
          // through ProtocolIndexType_PropertyChanged.
          if (_channelsContext.SerialChannels.Any(chnl => chnl.ItemName.Equals(SERIAL_CHANNEL_MAIN_ITEM_NAME)))
            _channelsContext.SerialChannels.First(chnl => chnl.ItemName.Contains("Main")).PropertyChanged += ProtocolIndexType_PropertyChanged;
        }
        RaisePropertyChanged("ChannelsContext");
      }
    }

    private void ProtocolIndexType_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      // Only VisibilityState changes matter, since RefillInputReferenceItems leaves out items that
      // are not visible.
      if (e.PropertyName.Equals(VISIBILITY_STATE_PROPERTY))
        RefillInputReferenceItems();
    }

    public IFieldbusType FieldbusContext {
      get {
        return _fieldbusContext;
      }
      set {
        if (_fieldbusContext != null) {
          _fieldbusContext.CollectionChanged -= ChannelsCollectionChanged;
        }
        _fieldbusContext = value;
        if (_fieldbusContext != null) {
          _fieldbusContext.CollectionChanged += ChannelsCollectionChanged;
        }
        // OnChannelsContextChanged reads ChannelsContext, so ChannelsContext must be assigned
        // before FieldbusContext.
        OnChannelsContextChanged();
        RaisePropertyChanged("FieldbusContext");
      }
    }

    public ISerializableObservableCollection<IProtocolIndexType> ProtocolIndexTypes {
      get {
        return _protocolIndexTypes;
      }
      set {
        if (_protocolIndexTypes != null) {
          _protocolIndexTypes.CollectionChanged -= ProtocolIndexCollectionChanged;
        }
        _protocolIndexTypes = value;
        if (_protocolIndexTypes != null) {
          _protocolIndexTypes.CollectionChanged += ProtocolIndexCollectionChanged;
        }
        // This runs even when value is null, and the list is then rebuilt without a collection.
        OnProtocolIndexCollectionChanged();
        RaisePropertyChanged("ProtocolIndexTypes");
      }
    }

    private void OnProtocolIndexCollectionChanged() {
      // A node no longer in the sibling collection detaches its handlers and stops without
      // rebuilding; Unsubscribe needs both the channel context and the sibling collection to be
      // set.
      if (_protocolIndexTypes != null && !_protocolIndexTypes.Contains(this)) {
        Unsubscribe();
        return;
      }

      RefillInputReferenceItems();
    }

    private void ProtocolIndexCollectionChanged(object sender,
      NotifyCollectionChangedEventArgs e) {
      OnProtocolIndexCollectionChanged();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Rebuilds the selectable list from scratch: visible input channels first, then visible
    /// fieldbuses, each wrapped in an item with a fresh reference. An entry is skipped when it is
    /// not this node's source and either there is no sibling collection or some sibling uses it as
    /// source. Example: source key 5, a sibling using 7, channels 5, 7 and 9 give items 5 and 9;
    /// with no sibling collection only 5 remains.
    /// </summary>
    private void RefillInputReferenceItems() {
      // Relies on the list created in the constructor.
      InputChannelReferenceItems.Clear();
      if (ChannelsContext != null) {
        foreach (
          var channel in ChannelsContext.InputChannelsProtocolIndexSet.Where(
            chnl => !(((DomainObjectBase)chnl).VisibilityState == VisibilityState.Not_visible))) {
          var newPair = new OutputChannelReference((OwnerDocument as IExtendedXmlDocument), _baseSchema);

          var item = new OutputChannelReferenceItem {
            IsChecked = (newPair != null),
            Item = channel,
            ChannelReference = newPair
          };
          if (SourceChannelReference.RefKey != ((IParamId)channel).ParamId &&
              (ProtocolIndexTypes == null ||
            ProtocolIndexTypes.Any(protocolIndex => protocolIndex.SourceChannelReference.RefKey == ((IParamId)channel).ParamId))) {
            continue;
          }
          InputChannelReferenceItems.Add(item);
        }
      }
      if (FieldbusContext != null) {
        foreach (
          var fieldbus in
            FieldbusContext.AllFieldbuses.Where(
              fldbs => !(((DomainObjectBase)fldbs).VisibilityState == VisibilityState.Not_visible))) {
          var newPair = new OutputChannelReference((OwnerDocument as IExtendedXmlDocument), _baseSchema);

          var item = new OutputChannelReferenceItem {
            IsChecked = (newPair != null),
            Item = fieldbus,
            ChannelReference = newPair
          };

          if (SourceChannelReference.RefKey != ((IParamId)fieldbus).ParamId &&
              (ProtocolIndexTypes == null ||
            ProtocolIndexTypes.Any(protocolIndex => protocolIndex.SourceChannelReference.RefKey == ((IParamId)fieldbus).ParamId))) {
            continue;
          }
          InputChannelReferenceItems.Add(item);
        }
      }
      // If the current source is among the new items it is selected again through SelectedChannel,
      // which raises SelectedChannelChanged once more.
      if (InputChannelReferenceItems.Cast<IOutputChannelReferenceItem>().Any(
         channel => (channel.Item as IParamId).ParamId == SourceChannelReference.RefKey)) {
        SelectedChannel = InputChannelReferenceItems.Cast<IOutputChannelReferenceItem>().First(
          channel => (channel.Item as IParamId).ParamId == SourceChannelReference.RefKey);
      }
    }

    private void ChannelsCollectionChanged(object sender,
      NotifyCollectionChangedEventArgs e) {
      OnChannelsContextChanged();
    }

    private void OnChannelsContextChanged() {
      // The list is rebuilt unless the source key is non-zero and appears in neither the input
      // channels nor the fieldbuses. A key of 0 always triggers a rebuild. ChannelsContext must be
      // non-null here.
      if (SourceChannelReference.RefKey != 0 && ChannelsContext.InputChannelsProtocolIndexSet.All(channel => ((IParamId)channel).ParamId != SourceChannelReference.RefKey) &&
        SourceChannelReference.RefKey != 0 && (FieldbusContext == null || FieldbusContext.AllFieldbuses.All(channel => ((IParamId)channel).ParamId != SourceChannelReference.RefKey)))
        return;

      RefillInputReferenceItems();
    }

    public string ItemName {
      get {
        return "ProtocolIndexNode";
      }
    }

    public ObservableCollection<object> ChannelReferenceItems {
      get;
      set;
    }

    #region IProtocolIndexExtensions

    /// <summary>
    /// Re-raises SelectedChannelChanged for the current selection without changing any state;
    /// nothing is raised when there is no selection or no listener.
    /// </summary>
    public void RefreshVisualSelectedChannel() {
      if (SelectedChannelChanged != null && _selectedChannel != null) {
        SelectedChannelChanged(((IOutputChannelReferenceItem)_selectedChannel).Item, this);
      }
    }

    /// <summary>
    /// Accepts only IChannel or IFieldbus, which must also implement IParamId. If the child is in
    /// the list it is selected in full, with the event; otherwise only a new source key is stored,
    /// the list is left untouched and SelectedChannelChanged is not raised. Returns true for any
    /// accepted child, even when the key was already set.
    /// </summary>
    public bool SetSourceChannelReference(object child) {
      var hasBeenSet = false;
      if (child is IChannel ||
          child is IFieldbus) {
        if (InputChannelReferenceItems.Any(channel => (((IOutputChannelReferenceItem)channel).Item as IParamId).ParamId == (child as IParamId).ParamId)) {
          SelectedChannel = InputChannelReferenceItems.First(channel => (((IOutputChannelReferenceItem)channel).Item as IParamId).ParamId == (child as IParamId).ParamId);
        } else {
          var newPair = new OutputChannelReference((OwnerDocument as IExtendedXmlDocument), _baseSchema) {
            RefKey = (child as IParamId).ParamId
          };

          SourceChannelReference = newPair;
        }

        hasBeenSet = true;
      }
      return hasBeenSet;
    }

    #endregion IProtocolIndexExtensions

    /// <summary>
    /// Removes the handlers added by the ChannelsContext and ProtocolIndexTypes setters; both
    /// fields must be non-null.
    /// </summary>
    private void Unsubscribe() {
      if (_channelsContext.SerialChannels.Any(chnl => chnl.ItemName.Equals(SERIAL_CHANNEL_MAIN_ITEM_NAME)))
        _channelsContext.SerialChannels.First(chnl => chnl.ItemName.Contains("Main")).PropertyChanged -= ProtocolIndexType_PropertyChanged;
      _channelsContext.CollectionChanged -= ChannelsCollectionChanged;
      _protocolIndexTypes.CollectionChanged -= ProtocolIndexCollectionChanged;
    }

    public void SetHardcodedDefaultConfiguration() {

    }

    #endregion

    #region Construct

    /// <summary>
    /// The list is created before any context setter can run, since each rebuild clears it.
    /// </summary>
    public ProtocolIndexType(string name,
      IExtendedXmlDocument doc,
      XmlSchema schema) : base(name, doc, schema) {
      InputChannelReferenceItems = new ObservableCollection<object>();
    }

    public ProtocolIndexType(IExtendedXmlDocument doc,
      XmlSchema schema)
      : this(ELEMENT_NAME,
      doc,
      schema) {}

    #endregion

    protected override string GetXsdTypeName() {
      return "protocolIndexType";
    }

    protected override string GetElementName() {
      return ELEMENT_NAME;
    }
  }
}
