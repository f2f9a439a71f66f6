/*
 * Edits the task's configuration: adding and removing inputs, channels, fieldbuses, diagnostic
 * messages, labels, image destinations, passthrough entries, protocol index entries and image
 * acquisition recipes, and switching the result expression type. Most edit methods either run
 * inside RunVoidAtomicMethod or turn IsEnabledParamChangedNotification off around the change, then
 * raise the items-transformed and atomic-change events so listeners see one grouped update. Adds
 * are capped by each collection's MaxOccurs and report a full collection with null or false.
 * FixInputChannelsPassthroughSet keeps the flag it was last called with in _withIdNet, which
 * AddFieldbus reuses when it rebuilds the channel sets.
 */
namespace DomainObjects
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ApplicationDiagnostics;

    using BaseInterfaces;

    using Common.Enums;
    using Common.Helpers;
    using Common.Helpers.ContainerAccessor;
    using Common.Interfaces.Job.Base;

    using DomainObjects.Base;
    using DomainObjects.Helpers;
    using Common.Interfaces.DomainObjects;
    using DomainObjects.PluginObjects.OutputDataformat;
    using DomainObjects.PluginObjects;
    using DomainObjects.PluginObjects.ResultAnalys;

    #endregion Usings

    public partial class Task
        : DomainObjectBase, ITaskType
    {
        #region Public Properties

        public IEnumerable<IInputType> InputsCollection
        {
            // Union yields distinct items and is evaluated lazily, so the sequence reflects the
            // contents of Inputs and Button at the time it is enumerated.
            get { return Inputs.Union(Button); }
        }

        #endregion Public Properties

        #region Public Methods

        public IInputType AddInput()
        {
            // A full collection adds nothing and raises no events; callers must handle the null
            // result.
            if (Inputs.Count >= Inputs.MaxOccurs)
            {
                return null;
            }

            // Notification is suspended while the input is created and added, and the
            // items-transformed event is raised before it is restored. The atomic change event
            // runs only after notification is back on.
            this.IsEnabledParamChangedNotification = false;
            var input = new InputType((IExtendedXmlDocument)this.OwnerDocument, this._baseSchema);
            Inputs.Add(input);
            this.InvokeTaskItemsTransformedEvent();
            this.IsEnabledParamChangedNotification = true;
            InvokeAtomicChangeEvent();

            return input;
        }

        public IChannel AddChannel(string channelName)
        {
            // Nothing is added and no event fires when GetChannel finds nothing or
            // Channels.AddChannel rejects the channel; both cases return null.
            var result = GetChannel(channelName, OwnerDocument);
            if (result != null && Channels.AddChannel(result))
            {
                this.InvokeTaskItemsTransformedEvent();
                InvokeAtomicChangeEvent();
                this.RefreshCounts();
                return result;
            }
            return null;
        }

        public IFieldbus AddFieldbus(string fieldbusName)
        {
            var result = GetFieldbus(fieldbusName, OwnerDocument);
            // Changes to related items are made with parameter notification off. All listeners are
            // then told at once through the transformed and atomic events after it is switched
            // back on.
            if (result != null && Fieldbuses.AddFieldbus(result))
            {
                this.IsEnabledParamChangedNotification = false;

                // Only HMS fieldbus channel types trigger the extra rework of protocol indexes,
                // channel visibility and fieldbus contexts; any other fieldbus goes straight to
                // the events.
                if (result is IHmsFieldbusChannelType)
                {
                    if (ProtocolIndexChannels != null)
                    {
                        // Looks for the serial channel whose PhysicalId is SERIAL_CHANNEL_MAIN. A
                        // protocol index entry whose source reference key equals that channel's
                        // ParamId is dropped when this fieldbus is added.
                        if (Channels.SerialChannels.Any(channel => channel.PhysicalId.Equals(SERIAL_CHANNEL_MAIN)))
                        {
                            if (ProtocolIndexChannels.Any(pindex => pindex.SourceChannelReference.RefKey == Channels.SerialChannels.First(channel => channel.PhysicalId.Equals(SERIAL_CHANNEL_MAIN)).ParamId))
                            {
                                var pindex = ProtocolIndexChannels.First(x => x.SourceChannelReference.RefKey == Channels.SerialChannels.First(channel => channel.PhysicalId.Equals(SERIAL_CHANNEL_MAIN)).ParamId);
                                if (pindex != null)
                                {
                                    ProtocolIndexChannels.Remove(pindex);
                                    // Keys are renumbered from 1 only while more than one entry
                                    // remains. For example, entries keyed 1, 2, 3 with key 2
                                    // removed become 1, 2. A single remaining entry keeps its old
                                    // key.
                                    if (ProtocolIndexChannels.Count > 1)
                                    {
                                        var number = 0;
                                        foreach (var index in ProtocolIndexChannels)
                                        {
                                            index.Key = ++number;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    PresetChannelsVisibility(result);
                    // Rebuilds the passthrough and dataformat channel sets with the flag stored by
                    // the last call. This lets channel visibility changes from
                    // PresetChannelsVisibility reach those sets.
                    FixInputChannelsPassthroughSet(_withIdNet);

                    if (ChannelsPassthrough != null)
                    {
                        foreach (var item in ChannelsPassthrough)
                        {
                            // Each passthrough entry and each ATT group gets the updated
                            // Fieldbuses collection as its context, so they see the fieldbus just
                            // added.
                            item.FieldbusContext = Fieldbuses;
                        }
                    }

                    foreach (var group in OperatingMode.GeneralSettings.AttGroups)
                    {
                        @group.FieldbusesContext = Fieldbuses;
                    }
                }

                this.IsEnabledParamChangedNotification = true;
                this.InvokeTaskItemsTransformedEvent();
                InvokeAtomicChangeEvent();
                this.RefreshCounts();
                return result;
            }
            return null;
        }

        public void RemoveItem(object item)
        {
            // Each type test is independent rather than else-if, so an object implementing several
            // of these interfaces is passed to every matching remove method.
            if (item is IChannel)
            {
                this.RemoveChannel(item as IChannel);
            }

            if (item is IFieldbus)
            {
                this.RemoveFieldbus(item as IFieldbus);
            }

            if (item is IInputType)
            {
                this.RemoveInput(item as IInputType);
            }

            if (item is IImagesDestinationType)
            {
                this.RemoveImageDestination(item as IImagesDestinationType);
            }

            if (item is IAttGroupsType)
            {
                this.RemoveAttGroup(item as IAttGroupsType);
            }

            if (item is IDiagnosticMessageType)
            {
                OutputDataFormat.RemoveDiagnosticMessage(item as IDiagnosticMessageType);
            }

            if (item is IChannelsPassThroughType)
            {
                this.RemoveChannelPassthrough(item as IChannelsPassThroughType);
            }

            if (item is IProtocolIndexType)
            {
                this.RemoveProtocolIndexChannel(item as IProtocolIndexType);
            }

            // These events and the count refresh run even when the item matched none of the types.
            this.InvokeTaskItemsTransformedEvent();
            this.RefreshCounts();
        }

        public IResultAnalysisType AddResultAnalysis(Type type)
        {
            return null;
        }

        public void RemoveResultAnalysis(object resultAnalysis)
        {
        }

        private void EnumerateResultAnalasys()
        {
            // Assigns keys 1..n in collection order, for example three result analyses get keys 1,
            // 2 and 3.
            int i = 0;
            foreach (var ra in ResultAnalysis)
            {
                ra.Key = ++i;
            }
        }

        public void FixInputChannelsPassthroughSet(bool withIdNet)
        {
            this._withIdNet = withIdNet;
            // LINQ Union removes duplicates and stays lazy, so the sets are evaluated when
            // enumerated, not at assignment. HID channels are added only when that collection
            // exists.
            IEnumerable<ISubordinateChild> inputChannelsSet =
                Channels.UdpClientChannels.Cast<ISubordinateChild>()
                    .Union(Channels.TcpClientChannels)
                    .Union(Channels.TcpServerChannels)
                    .Union(Channels.SerialChannels)
                    .Union(Channels.FtpClientChannels);

            if (Channels.HidChannels != null)
            {
                inputChannelsSet = inputChannelsSet.Union(Channels.HidChannels);
            }

            IEnumerable<ISubordinateChild> outputChannelsSet = inputChannelsSet;

            // The output set is the input set plus IdNet channels when they exist; otherwise both
            // names refer to the same sequence.
            if (Channels.IdNetChannels != null)
            {
                outputChannelsSet = inputChannelsSet.Union(Channels.IdNetChannels);
            }

            // With IdNet the IdNet channels are offered for input passthrough and left out of the
            // dataformat channels; without it the two assignments are reversed.
            if (withIdNet)
            {
                Channels.InputChannelsPassthroughSet = outputChannelsSet;
                Channels.DataformatChannelsSet = inputChannelsSet;
            }
            else
            {
                Channels.InputChannelsPassthroughSet = inputChannelsSet;
                Channels.DataformatChannelsSet = outputChannelsSet;
            }
        }

        #endregion Public Methods

        public void AddLabel(IResultAnalysisType resultAnalysis)
        {
            RunVoidAtomicMethod(
                () =>
                    {
                        // The null check sits inside the atomic block, so a null result analysis
                        // still runs the atomic wrapper but changes nothing.
                        if (resultAnalysis == null)
                            return;

                        var label = new Label();
                        // The label must be in the expression's collection before
                        // ReferenceMessageFieldToNewLabel links a message field to it.
                        resultAnalysis.ExpressionType.Labels.Add(label);
                        ReferenceMessageFieldToNewLabel(resultAnalysis, label);
                    });
        }

        public void ChangeResultExpressionType(Type type)
        {
            RunVoidAtomicMethod(() =>
            {
                // Only the first result analysis is reworked; with none the method returns without
                // changing anything.
                if (!HasResultAnalysis)
                {
                    return;
                }

                var resultAnalysis = ResultAnalysis.First();
                // A copy of the current output messages is taken before the collection is cleared.
                // DeterminateChannelReferences later uses it to give the rebuilt messages channel
                // references.
                SerializableObservableCollection<IOutputMessageType> oldMessages = new SerializableObservableCollection<IOutputMessageType>(OutputDataFormat.OutputMessages);
                // Remove all references to events for old ra
                RemoveAnalysisEventReferences(resultAnalysis);
                OutputDataFormat.OutputMessages.Clear();
                // Clear labels and messagefields
                resultAnalysis.ExpressionType.ClearResultElements();

                // Change ra type
                resultAnalysis.ChangeCollectionType(type);

                // Builds one output message per event in the new collection type's event set,
                // replacing the cleared messages.
                foreach (var @event in resultAnalysis.CollectionType.EventsSet)
                {
                    AddMessageForEvent(@event, resultAnalysis);
                }

                this.RefreshEventsStates(resultAnalysis);
                MarkOutputMessageType(resultAnalysis.CollectionType.Item);
                // Filter tools get no result element; every other image processing tool gets one
                // in the new expression.
                foreach (var imageProcessingTool in Att.ImageProcessingTools.Where(s => !s.IsFilter))
                {
                    AddResultElement(imageProcessingTool, resultAnalysis);
                }

                if (_taskItemsWereTransformed != null)
                {
                    _taskItemsWereTransformed(this, EventArgs.Empty);
                }

                this.PerformHardcodedActionsForNewExpressionType(resultAnalysis);
                // Runs after all new messages exist, so each one gets references based on the
                // saved old messages. Renumbering and the property change come last, once the
                // result analysis is in its final state.
                this.DeterminateChannelReferences(oldMessages);
                this.EnumerateResultAnalasys();
                this.RaisePropertyChanged("ResultAnalysis");
            });
        }

        private void DeterminateChannelReferences(SerializableObservableCollection<IOutputMessageType> oldMessages)
        {
            int i = 0;
            // Each rebuilt message has its references cleared and rebuilt from the old messages.
            // The position counter starts at 0, so the first message is passed index 0, the second
            // 1, and so on.
            foreach (var message in this.OutputDataFormat.OutputMessages)
            {
                message.OutputChannelReferences.Clear();
                this.AddChannelReferenceForNewMessage(message, null, oldMessages, i++);
            }
        }

        public bool SetMultidata()
        {
            // Returns whatever the general settings report for the multidata change.
            return OperatingMode.GeneralSettings.SetJobMultidata();
        }

        public IDiagnosticMessageType AddNewMessage()
        {
            IsEnabledParamChangedNotification = false;
            DiagnosticMessage diagMessage = null;
            // Nothing is added at MaxOccurs and null is returned. The atomic change event is then
            // called while notification is still disabled, so nothing is announced; notification
            // is re-enabled after it.
            if (OutputDataFormat.DiagnosticMessages.Count < (OutputDataFormat.DiagnosticMessages as SerializableObservableCollection<IDiagnosticMessageType>).MaxOccurs)
            {
                diagMessage = new DiagnosticMessage(this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
                diagMessage.SetHardcodedDefaultConfiguration();
                OutputDataFormat.AddDiagnosticMessage(diagMessage);
                // The new diagnostic message is tied to the first channel of AllChannels when any
                // channel exists; with no channels it has no channel reference.
                ISubordinateChild firstChannel = this.Channels.AllChannels.FirstOrDefault();
                if (firstChannel != null)
                {
                    diagMessage.AddChannelReference(firstChannel);
                }

                InvokeTaskItemsTransformedEvent();
                IsEnabledParamChangedNotification = true;
            }

            InvokeAtomicChangeEvent();
            IsEnabledParamChangedNotification = true;

            return diagMessage;
        }

        public void RemoveLabel(IResultAnalysisType resultAnalysis, ILabel label)
        {
            RunVoidAtomicMethod(() =>
                {
                    // Message fields that reference the label are cleaned first, while the label
                    // is still in the expression's label list.
                    this.CleanLabelReferencedMessageFields(label);
                    resultAnalysis.ExpressionType.RemoveLabel(label);
                });
        }

        public IEnumerable<IMessageField> GetMessageFieldsSource()
        {
            var fieldSource = new List<IOutputMessageFieldType>();
            FieldType fType = new FieldType(this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);

            // Builds one message field per entry of ItemTypeDictionary2. Each field gets its own
            // FieldType, whose Item is resolved through the container from the entry's type and
            // key.
            foreach (var entry in fType.ItemTypeDictionary2)
            {
                MessageField field = new MessageField(this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
                FieldType fTypeItem = new FieldType(this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
                fTypeItem.Item = ContainerAccessor.Current.ResolveExternalTypeHelper(entry.Value, entry.Key, this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
                field.FieldType = fTypeItem;
                fieldSource.Add(field);
            }

            return fieldSource;
        }

        public IEnumerable<IMessageField> GetDiagnosticMessageFieldsSource()
        {
            var fieldSource = new List<IDiagnosticMessageFieldType>();
            DiagnosticMessageFieldElement fType = new DiagnosticMessageFieldElement(this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);

            // Same construction as GetMessageFieldsSource, but with diagnostic message field
            // types, giving one field per dictionary entry.
            foreach (var entry in fType.ItemTypeDictionary2)
            {
                DiagnosticMessageField field = new DiagnosticMessageField(this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
                DiagnosticMessageFieldElement fTypeItem = new DiagnosticMessageFieldElement(this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
                fTypeItem.Item = ContainerAccessor.Current.ResolveExternalTypeHelper(entry.Value, entry.Key, this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
                field.FieldType = fTypeItem;
                fieldSource.Add(field);
            }

            return fieldSource;
        }

        public IEnumerable<IMessageField> GetPassthroughMessageFieldsSource(bool isAddress)
        {
            // Returns null rather than an empty list when the task has no passthrough channels.
            if (ChannelsPassthrough == null)
            {
                return null;
            }

            var fieldSource = new List<IPassThroughMessageFieldType>();
            PluginObjects.PassthroughChannels.PassThroughMessageFieldElementType fType = new PluginObjects.PassthroughChannels.PassThroughMessageFieldElementType(this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);

            foreach (var entry in fType.ItemTypeDictionary2)
            {
                PluginObjects.PassthroughChannels.PassThroughMessageFieldType field = new PluginObjects.PassthroughChannels.PassThroughMessageFieldType(this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
                PluginObjects.PassthroughChannels.PassThroughMessageFieldElementType fTypeItem = new PluginObjects.PassthroughChannels.PassThroughMessageFieldElementType(this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
                fTypeItem.Item = ContainerAccessor.Current.ResolveExternalTypeHelper(entry.Value, entry.Key, this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
                field.FieldType = fTypeItem;
                // && binds tighter than ||. With isAddress true, only entries whose type is
                // IPassthroughAddressFieldType are kept; with it false, only the others. A field
                // object is still built for every entry.
                if (isAddress && (entry.Value == typeof(IPassthroughAddressFieldType)) || !isAddress && (entry.Value != typeof(IPassthroughAddressFieldType)))
                {
                    fieldSource.Add(field);
                }
            }

            return fieldSource;
        }

        public IInternalTriggerItemContext GetInternalTriggerItemContextInstance()
        {
            return new InternalTriggerItemContext();
        }

        public Dictionary<int, string> GetOutputInternalTriggerEnumSource()
        {
            // Builds the dictionary on the first call and caches it in
            // _outputInternalTriggerEnumSource; later calls return the same instance.
            return this._outputInternalTriggerEnumSource ??
                   (this._outputInternalTriggerEnumSource =
                       new OutputRisingEdgeInternalTrigger((IExtendedXmlDocument)this.OwnerDocument, this._baseSchema).Triggers.EnumSource);
        }

        public void SetOneShotMode(int mode)
        {
            // The one-shot flag and the mode value are both set before the transformed event and
            // OnOperatingModeChanged run, so handlers read the new mode.
            OperatingMode.IsOneShotSelected = true;
            (OperatingMode.GeneralSettings["opmodetype"] as IParam<int>).Value = mode;
            if (_taskItemsWereTransformed != null)
            {
                _taskItemsWereTransformed(this, EventArgs.Empty);
            }

            OnOperatingModeChanged();
        }

        public IImageProcessingToolType GetAtolearningArea()
        {
            return DefaultInstances.GetAutoLearningArea(this._baseSchema);
        }

        public bool AddImageDestination()
        {
            // Returns false without adding when ImagesDestination has reached MaxOccurs.
            if (this.ImagesDispatcher.ImagesDestination.Count < this.ImagesDispatcher.ImagesDestination.MaxOccurs)
            {
                this.AddImageDestinationInstance();
                return true;
            }
            return false;
        }

        public bool AddPassthroughChannel()
        {
            // A task without passthrough channels, or with a full passthrough collection, gets
            // nothing added and false returned.
            if (this.ChannelsPassthrough != null && this.ChannelsPassthrough.Count < this.ChannelsPassthrough.MaxOccurs)
            {
                this.AddChannelPassthroughInstance();
                return true;
            }
            return false;
        }

        public bool AddProtocolIndex()
        {
            if (this.ProtocolIndexChannels != null &&
                this.ProtocolIndexChannels.Count < this.ProtocolIndexChannels.MaxOccurs)
            {
                // The entry count is also capped by the visible input channels plus visible
                // fieldbuses. For example, two visible channels and one visible fieldbus allow at
                // most three protocol index entries, even if MaxOccurs is higher.
                if (ProtocolIndexChannels.Count <
                    this.Channels.InputChannelsProtocolIndexSet.Count((item => !((item as DomainObjectBase).VisibilityState == VisibilityState.Not_visible))) +
                    this.Fieldbuses.AllFieldbuses.Count((item => !((item as DomainObjectBase).VisibilityState == VisibilityState.Not_visible))))
                {
                    this.AddProtocolIndexInstance();
                    return true;
                }
            }
            return false;
        }

        public int VisibleInputChannelsProtocolIndexCount
        {
            // Counts entries whose VisibilityState is anything but Not_visible; each item is cast
            // to DomainObjectBase to read it.
            get { return this.Channels.InputChannelsProtocolIndexSet.Count((chnl => !((chnl as DomainObjectBase).VisibilityState == VisibilityState.Not_visible))); ; }
        }

        public int VisibleFieldbusesCount
        {
            // Same visibility rule as the channel count, applied to AllFieldbuses.
            get { return this.Fieldbuses.AllFieldbuses.Count((fldb => !((fldb as DomainObjectBase).VisibilityState == VisibilityState.Not_visible))); ; }
        }

        #region IAttTask Members


        public void RemoveImageAcquisitionRecipe(IImageAcquisitionRecipeType currentIar, IIarTreeItemType selectedIarTreeItem)
        {
            RunVoidAtomicMethod(() =>
            {
                // The tree branch and the ATT tree item that point at the recipe are removed
                // before the recipe itself.
                this.RemoveIptTreeBranch(selectedIarTreeItem);
                this.OperatingMode.GeneralSettings.RemoveAttTreeItem(currentIar.ParamId);
                this.Att.RemoveImageAcquisitionRecipe(currentIar);

                // When removal brings the recipe count down to MinOccurs while group selection is
                // ExternalEvent, the criterion is reset to NoGroup.
                if (Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.Count == (Att.ImageAcquisitionSettings.ImageAcquisitionRecipes as SerializableObservableCollection<IImageAcquisitionRecipeType>).MinOccurs &&
                    (OperatingMode.GeneralSettings["groupselectioncriteria"] as IParam<int>).Value == (int)GroupSelectionCriterion.ExternalEvent)
                {
                    (OperatingMode.GeneralSettings["groupselectioncriteria"] as IParam<int>).Value = (int)GroupSelectionCriterion.NoGroup;
                }
                this.ManageAttGroupsVisibility();
            });
            // Disposal happens only after the atomic block has detached the recipe from the tree,
            // settings and ATT.
            currentIar.Dispose();
        }

        public void AddImageAcquisitionRecipe(IAcquisitionSensorBase acquisitionSensor, IHardwareInfoBase hardwareInfo, IImageAcquisitionRecipeType iar = null)
        {
            RunVoidAtomicMethod(() =>
            {
                // The new recipe gets a tree item in the general settings that references it. The
                // first cropping region's ROI is then initialized from the sensor, which requires
                // the recipe to have at least one cropping region.
                IImageAcquisitionRecipeType iarType = this.Att.AddImageAcquisitionRecipe(hardwareInfo);
                AttTreeItem iarTreeItem = new AttTreeItem((IExtendedXmlDocument)this.OwnerDocument, _baseSchema);
                iarTreeItem.ReferencedItem = iarType;
                OperatingMode.GeneralSettings.AddAttTreeItem(iarTreeItem);

                iarType.CroppingRegions[0].CroppingRegionRoi.Initialize(acquisitionSensor);

                // Runs last so group visibility is computed with the new recipe and its tree item
                // already in place.
                this.ManageAttGroupsVisibility();
            });
        }

        #endregion
    }
}
