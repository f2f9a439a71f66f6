/*
 * Models one image destination in the XML-backed job document and keeps its selected output
 * channel, its stored channel references and the visibility of its parameters in step. Setting
 * ChannelsContext subscribes to that context's collection, so each change reruns
 * OnChannelsContextChanged. That method rebuilds the selectable channel list and restores the
 * selection from the first stored reference. SelectedChannel swaps references through
 * AddChannelReference and RemoveChannelReference, and both of those rerun the same refresh chain
 * as a change to the imagedestination value. That chain recalculates visibility for the sibling
 * destinations under the parent ImagesDispatcher and for the remote folder, header and terminator
 * parameters, then reconciles the selection with the destination type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.PluginObjects.OutputDataformat;
using OutputChannelReference = DomainObjects.PluginObjects.OutputDataformat.OutputChannelReference;

namespace DomainObjects.PluginObjects {
    public class ImagesDestination : DomainObjectBase,IImagesDestinationType,ITreeItem {
        private const string ELEMENT_NAME = "imagesdestination";
        private const string BLANK_CHANNEL = "SelectTheChannel";
        /// <summary>
        /// Kept so the setter can detach ChannelsCollectionChanged from the previous context before
        /// attaching it to the new one.
        /// </summary>
        private IChannelType _channelsContext;
        private IFieldbusType _fieldbusContext;
        /// <summary>
        /// Position of this destination among its siblings, assigned by ImagesDispatcher whenever
        /// its destination list changes.
        /// </summary>
        private int _key;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesDestination"/> class.
        /// </summary>
        public ImagesDestination(IExtendedXmlDocument doc, XmlSchema schema)
            : this("imagesdestination",doc,schema) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImagesDestination"/> class.
        /// </summary>
        public ImagesDestination(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema) {
            // Created before any refresh runs, because OnChannelsContextChanged and
            // ManageChannelReference read and modify this list.
            OutputChannelReferenceItems = new ObservableCollection<object>();
            // The handler is attached only when Keys contains imagedestination, so that later
            // value changes rerun the visibility and selection refresh.
            if (Keys.Contains("imagedestination"))
                (_params["imagedestination"] as Param<int>).ValueChanged += ImagesDestination_ValueChanged;
            // Sets the initial RemoteFolderVisibilityState from the value present at construction;
            // later changes go through ImagesDestination_ValueChanged.
            ManageRemoteFolderVisibilityState();
        }

        #region IImagesDestinationType Members

        /// <summary>
        /// Gets or sets the channels context.
        /// </summary>
        /// <value>
        /// The channels context.
        /// </value>
        public IChannelType ChannelsContext {
            get { return _channelsContext; }
            set {
                // Unsubscribing first means that reassigning a context, even the same one, never
                // leaves two handlers attached and never refreshes twice per change.
                if (_channelsContext != null)
                    _channelsContext.CollectionChanged -= ChannelsCollectionChanged;
                _channelsContext = value;
                if (_channelsContext != null)
                    _channelsContext.CollectionChanged += ChannelsCollectionChanged;
                // Rebuilds the selectable items from the new context before listeners are told the
                // property changed; with a null context every IChannel item is dropped.
                OnChannelsContextChanged();
                RaisePropertyChanged("ChannelsContext");
            }
        }


        /// <summary>
        /// Gets or sets the output channel references.
        /// </summary>
        /// <value>
        /// The output channel references.
        /// </value>
        public ISerializableObservableCollection<IOutputChannelReferenceType> OutputChannelReferences {
            // The reference list lives in the parameter table under outputchannelreference, so the
            // setter replaces the stored parameter rather than a field.
            get { return _params["outputchannelreference"] as SerializableObservableCollection<IOutputChannelReferenceType>; }
            set {
                _params["outputchannelreference"] = value;
                RaisePropertyChanged("OutputChannelReferences");
            }
        }

        /// <summary>
        /// Gets or sets the channel reference binding list.
        /// </summary>
        /// <value>
        /// The channel reference binding list.
        /// </value>
        public ObservableCollection<object> OutputChannelReferenceItems { get; set; }

        public string ItemName {
            get { return TranslationId; }
        }

        /// <summary>
        /// Gets or sets the selected channel.
        /// </summary>
        /// <value>
        /// The selected channel.
        /// </value>
        private object _selectedChannel;
        public object SelectedChannel {
            get { return _selectedChannel; }
            set {
                // The old channel is remembered so its reference can be dropped with notify false,
                // which suppresses the atomic change event for the removal; AddChannelReference
                // raises one if it appends a reference for the new channel.
                object oldChannel = _selectedChannel;
                _selectedChannel = value;
                if (oldChannel != null) {
                    RemoveChannelReference(oldChannel, false);
                }
                if (_selectedChannel != null) {
                    AddChannelReference(_selectedChannel);
                }
                // The argument is true for any selection other than an FTP client channel,
                // including null, which hides the remote folder and shows header and terminator
                // unless imagedestination is 1.
                ManageRemoteFolderVisibility(!(_selectedChannel is IFtpClientChannelType));
                RaisePropertyChanged("SelectedChannel");
            }
        }

        /// <summary>
        /// Hides the folder based on selected type.
        /// </summary>
        /// <param name="state">if set to <c>true</c> [state].</param>
        private void ManageRemoteFolderVisibility(bool state) {
            // With imagedestination equal to 1, only the remote folder is hidden and header and
            // terminator keep whatever state they had; otherwise state chooses which group is
            // shown. Example: an FTP client channel gives state false, so remotefolder is Enabled
            // and header and terminator are Not_visible.
            if ((_params["imagedestination"] as IParam<int>).Value == 1) {
                (_params["remotefolder"] as Param).HardcodedVisibilityState = VisibilityState.Not_visible;
            }
            else {
                (_params["remotefolder"] as Param).HardcodedVisibilityState = state ? VisibilityState.Not_visible : VisibilityState.Enabled;
                (_params["header"] as Param).HardcodedVisibilityState = !state ? VisibilityState.Not_visible : VisibilityState.Enabled;
                (_params["terminator"] as Param).HardcodedVisibilityState = !state ? VisibilityState.Not_visible : VisibilityState.Enabled;
            }
        }

        /// <summary>
        /// Set by the dispatcher's numbering: 1 to n when there are several destinations, 0 when
        /// there is only one.
        /// </summary>
        public int Key {
            get { return _key; }
            set {
                _key = value;
                RaisePropertyChanged("Key");
            }
        }

        /// <summary>
        /// Shared refresh chain, run on value changes and after every reference add or remove. The
        /// order matters: ManageChannelReference may change SelectedChannel, which re-enters this
        /// chain through the reference methods.
        /// </summary>
        private void ImagesDestination_ValueChanged(object sender, EventArgs e) {
            ManageDestinationVisibilityState();
            ManageRemoteFolderVisibilityState();
            ManageRemoteFolderVisibility(!(_selectedChannel is IFtpClientChannelType));
            ManageChannelReference();
        }

        /// <summary>
        /// Manages the channel reference.
        /// </summary>
        private void ManageChannelReference() {
            // For imagedestination 1 the selection is cleared, which also removes its reference;
            // any reference still left is then matched by RefKey to a channel in
            // ImageSavingChannelsSet and removed as well.
            if ((_params["imagedestination"] as IParam<int>).Value == 1) {
                SelectedChannel = null;
                if (OutputChannelReferences.Any()) {
                    // Requires a non-null ChannelsContext whose set holds a channel with the first
                    // reference's RefKey as ParamId; First throws otherwise.
                    var toRemove = ChannelsContext.ImageSavingChannelsSet.First(s => (s as IParamId).ParamId == OutputChannelReferences.First().RefKey);
                    RemoveChannelReference(toRemove);
                }
            } else {
                // For other destination types, a missing or stale selection falls back to the
                // first selectable item; an empty item list leaves the selection unchanged.
                if (OutputChannelReferenceItems.Any() && (SelectedChannel == null || !OutputChannelReferenceItems.Contains(SelectedChannel))) {
                    SelectedChannel = OutputChannelReferenceItems.FirstOrDefault();
                }
            }
        }

        private void ManageDestinationVisibilityState() {
            // The parent node is expected to be an ImagesDispatcher; a destination not attached to
            // one skips this step.
            var destination = SelectSingleNode("..") as ImagesDispatcher;
            if (destination == null) return;
            // Only the first sibling with imagedestination 1 keeps that parameter Enabled, and
            // every other sibling has it Disabled; with no such sibling, all are Enabled. Example:
            // values 0, 1, 0 give Disabled, Enabled, Disabled.
            var onlyOneExternalType = destination.ImagesDestination.FirstOrDefault(s => ((s as DomainObjectBase)["imagedestination"] as IParam<int>).Value == 1);
            if (onlyOneExternalType != null) {
                foreach (ImagesDestination imagesDestination in destination.ImagesDestination) {
                    (imagesDestination["imagedestination"] as Param<int>).HardcodedVisibilityState = imagesDestination == onlyOneExternalType ? VisibilityState.Enabled : VisibilityState.Disabled;
                }
            } else {
                foreach (ImagesDestination imagesDestination in destination.ImagesDestination) {
                    (imagesDestination["imagedestination"] as Param<int>).HardcodedVisibilityState = VisibilityState.Enabled;
                }
            }
        }

        private void ManageRemoteFolderVisibilityState() {
            RemoteFolderVisibilityState = (_params["imagedestination"] as IParam<int>).Value == 1 ? VisibilityState.Not_visible : VisibilityState.Enabled;
        }

        /// <summary>
        /// Raises PropertyChanged on its own, separate from the remotefolder parameter's
        /// HardcodedVisibilityState that ManageRemoteFolderVisibility sets.
        /// </summary>
        private VisibilityState _remoteFolderVisibilityState;
        /// <summary>
        /// Gets or sets the state of the remote folder visibility state.
        /// </summary>
        /// <value>
        /// The state of the remote folder visibility state.
        /// </value>
        public VisibilityState RemoteFolderVisibilityState {
            get { return _remoteFolderVisibilityState; }
            set {
                _remoteFolderVisibilityState = value;
                RaisePropertyChanged("RemoteFolderVisibilityState");
            }
        }
        #endregion

      #region DomainObjectBase override




        protected override string GetXsdTypeName() {
            return "imagesDestinationType";
        }

        protected override string GetElementName() {
            return ELEMENT_NAME;
        }

        #endregion

        /// <summary>
        /// Добавляет ссылку на конечный элемент в случае, если данная ссылка ещё не добавлена в xml документ.
        /// </summary>
        /// <param name="child">The child.</param>
        public bool AddChannelReference(object child) {
            // Returns true only when a new reference was appended. Non-channels and serial, IdNet
            // and HID channels are ignored; a channel already referenced by ParamId only has its
            // RefKey rewritten when compatible.
            var result = false;
            if (child is IChannel && !(child is ISerialChannelType) && !(child is IIdNetChannelType) && !(child is IHidChannelType)) {
                var isAlreadyReferenced = OutputChannelReferences
                        .FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
                if (isAlreadyReferenced == null) {
                    // MaxOccurs caps the number of references. Example: with MaxOccurs 1 and one
                    // reference stored, a second channel is rejected and false is returned;
                    // SelectedChannel removes the old reference first, so swapping still works.
                    if ((OutputChannelReferences as SerializableObservableCollection<IOutputChannelReferenceType>).MaxOccurs > OutputChannelReferences.Count) {
                        isAlreadyReferenced = new OutputChannelReference(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        // RefKey is assigned only when the new reference accepts this channel; the
                        // reference is appended either way.
                        if ((isAlreadyReferenced as IReferencable).IsCompatible(child as IDomainObject)) {
                            isAlreadyReferenced.RefKey = (child as IParamId).ParamId;
                        }
                        OutputChannelReferences.Add(isAlreadyReferenced);
                        // Paired with RemoveSubscription in the private RemoveChannelReference.
                        AddSubscription(isAlreadyReferenced);
                        // Runs the refresh chain before raising the atomic change event, so
                        // listeners see the updated visibility and selection.
                        ImagesDestination_ValueChanged(this, null);
                        InvokeAtomicChangeEvent(false, false);
                        result = true;
                    }
                }
                else if ((isAlreadyReferenced as IReferencable).IsCompatible(child as IDomainObject)) {
                    isAlreadyReferenced.RefKey = (child as IParamId).ParamId;
                }
            }
            return result;
        }

        /// <summary>
        /// Удаляет ссылку на конечный элемент.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="notify">if set to <c>true</c> [notify].</param>
        public void RemoveChannelReference(object child, bool notify = true) {
            // Finds the stored reference whose RefKey equals the channel's ParamId; non-channels
            // and unreferenced channels are ignored.
            if (child is IChannel) {
                if (OutputChannelReferences.Any(s => s.RefKey == (child as IParamId).ParamId)) {
                    var toDelete = OutputChannelReferences.First(s => s.RefKey == (child as IParamId).ParamId);
                    // toDelete is typed as a reference, so this call resolves to the private
                    // overload and does not recurse into this one.
                    RemoveChannelReference(toDelete, notify);
                }
            }
        }


        /// <summary>
        /// Удаляет ссылку на конечный элемент.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="notify">if set to <c>true</c> [notify].</param>
        private void RemoveChannelReference(IOutputChannelReferenceType reference, bool notify = true) {
            // Runs the refresh chain after removal, so visibility and selection reflect the
            // shortened list; the atomic change event fires only when notify is true, which
            // SelectedChannel turns off.
            OutputChannelReferences.Remove(reference);
            RemoveSubscription(reference);
            ImagesDestination_ValueChanged(this, null);
            // Отменяем подписку.
            reference.ParamChangedEvent -= OnNotifyParamChanged;
            (reference as OutputChannelReference).ObjectChangedEvent -= OnNotifyAtomicChange;
            if (notify) {
                InvokeAtomicChangeEvent(false, false);
            }
        }

        #region IPostParsed Members
        /// <summary>
        /// After parsing, remote-folder visibility is recomputed, and ManageRemoteFolderVisibility
        /// runs with false, the same as for an FTP client channel.
        /// </summary>
        protected override void PostParse() {
            ManageRemoteFolderVisibilityState();
            ManageRemoteFolderVisibility(false);
        }
        #endregion
        /// <summary>
        /// Synchronizes OutputChannelReferenceItems with ImageSavingChannelsSet. Missing channels
        /// are appended, IChannel items no longer in the set are removed (all of them when the
        /// context is null), and non-channel items are kept.
        /// </summary>
        private void OnChannelsContextChanged() {
            if (ChannelsContext != null) {
                foreach (ISubordinateChild outputChannelReference in ChannelsContext.ImageSavingChannelsSet) {
                    if (!OutputChannelReferenceItems.Contains(outputChannelReference))
                        OutputChannelReferenceItems.Add(outputChannelReference);
                }
            }
            // Iterates a copy because removing items from the collection being enumerated would
            // throw.
            foreach (var old in new ObservableCollection<object>(OutputChannelReferenceItems)) {
                if ((old is IChannel) && (ChannelsContext == null || !ChannelsContext.ImageSavingChannelsSet.Contains(old)))
                    OutputChannelReferenceItems.Remove(old);
            }
            if (OutputChannelReferences.Any()) {
                // Restores the selection from the first stored reference by matching ParamId
                // against RefKey.
                var selectedChannel = OutputChannelReferenceItems.FirstOrDefault(s => s is IParamId && (s as IParamId).ParamId == OutputChannelReferences.First().RefKey);
                // Notifications are switched off only when a match is found, so re-selecting an
                // already referenced channel is not reported as a parameter change; a missing
                // match clears the selection with notifications on. The flag is set back to true
                // in both cases.
                if (selectedChannel != null)
                    IsEnabledParamChangedNotification = false;
                SelectedChannel = selectedChannel;
                IsEnabledParamChangedNotification = true;
            }
            // Visibility is refreshed last so it reflects the rebuilt list and selection.
            ManageDestinationVisibilityState();
            ManageRemoteFolderVisibilityState();
        }

        /// <summary>
        /// Any change in the context's channel collection reruns the full synchronization.
        /// </summary>
        private void ChannelsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            OnChannelsContextChanged();
        }
    }
}
