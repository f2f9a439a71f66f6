/*
 * Part of the Task domain object. It exposes the task's configuration sections, stored under
 * string keys in the shared `_params` map, as typed properties, and builds fresh aggregate
 * collections of those sections for display. It adds new image-destination, channel-passthrough
 * and protocol-index entries wired to the task's Channels and Fieldbuses. It removes an image
 * processing tool's references from result-analysis labels and then from the output-message fields
 * that point at emptied labels. It maps a channel or fieldbus name to the matching concrete type.
 * Every new object is built against the task's OwnerDocument and `_baseSchema`.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using BaseInterfaces;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.PluginObjects;
using DomainObjects.PluginObjects.PassthroughChannels;
using DomainObjects.PluginObjects.ResultAnalys;
using DomainObjects.PluginObjects.Channels;
using Localization;
using System.Collections.ObjectModel;

namespace DomainObjects
{
    public partial class Task : DomainObjectBase, ITaskType
    {
        /// <summary>
        /// Custom accessors store subscribers in the `_mainChannelChanged` delegate field, so
        /// whatever raises the event must invoke that field.
        /// </summary>
        public event EventHandler MainChannelChanged
        {
            add { _mainChannelChanged += value; }
            remove { _mainChannelChanged -= value; }
        }

        /// <summary>
        /// Each LED gets the TranslationId of the LED collection as a whole. This assumes every
        /// item in Leds is a DomainObjectBase and the collection is a
        /// SerializableObservableCollection; otherwise the `as` casts give null and the assignment
        /// throws.
        /// </summary>
        public Task(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            HardwareDependentElementsIdentifiers = new HashSet<IHardwareDependentElementIdentifier>();

            EnumerateResultAnalasys();

            foreach (var led in Leds)
            {
                (led as DomainObjectBase).TranslationId = (Leds as SerializableObservableCollection<IOutputType>).TranslationId;
            }
        }

        /// <summary>
        /// True when the ResultAnalysis collection has at least one entry.
        /// </summary>
        public bool HasResultAnalysis
        {
            get { return ResultAnalysis.Any(); }
        }

        /// <summary>
        /// Strips every result item that references `nodeTool` (matched by RefKey equal to the
        /// tool's ParamId) from each label of `resultAnalysis`. When a label ends up with no items,
        /// it removes the output-message fields that reference that label and then the label
        /// itself. The loops walk copies of Labels and ResultItems, so removing from the live
        /// collections does not break the enumeration.
        /// </summary>
        private void ClearLabelsRelatedToRemovedIpt(IImageProcessingToolType nodeTool, IResultAnalysisType resultAnalysis)
        {
            foreach (var label in new ObservableCollection<ILabel>(resultAnalysis.ExpressionType.Labels))
            {
                foreach (var labelItem in
                         new ObservableCollection<IResultElementType>(label.ResultItems))
                {
                    if (labelItem.Item is IIdToolReference && (labelItem.Item as IIdToolReference).RefKey == nodeTool.ParamId)
                    {
                        label.ResultItems.Remove(labelItem);
                    }
                }

                // Only labels left with no result items go on to the cleanup below.
                if (!label.ResultItems.Any())
                {
                    if (resultAnalysis.ExpressionType.Labels.Count >= 1)
                    {
                        // For expression data, the output message tied to the label is the one
                        // whose ParamId equals the RefKey of the first GoodReadEvt entry. First()
                        // throws if GoodReadEvt is empty.
                        if (resultAnalysis.CollectionType.Item is ResultExpressionDataType)
                        {
                            var goodReadRef = ((resultAnalysis.CollectionType.Item as ResultExpressionDataType)
                                .GoodReadEvt.First() as IReferencable).RefKey;

                            // If no output message has that ParamId, the whole method returns
                            // here, and later labels in the loop are not processed.
                            if (OutputDataFormat.OutputMessages.All(s => s.ParamId != goodReadRef))
                                return;

                            var outputMessageType = OutputDataFormat.OutputMessages.First(s => s.ParamId == goodReadRef);

                            var collection = outputMessageType.MessageFields;
                            // Selects message fields whose expression field type points at this
                            // exact label instance. It is copied with ToList before removal
                            // because Where is evaluated lazily over the collection being changed.
                            var toRemove = collection.Where(s => s.FieldType.Item is IExpressionIdToolFieldType && (s.FieldType.Item as IExpressionIdToolFieldType).ReferencedLabel == label);

                            foreach (var item in toRemove.ToList())
                            {
                                outputMessageType.MessageFields.Remove(item);
                            }

                            resultAnalysis.ExpressionType.Labels.Remove(label);

                            // Once the last label is gone, the items of the first result tree are
                            // cleared as well.
                            if (resultAnalysis.ExpressionType.Labels.Count == 0 &&
                                resultAnalysis.ExpressionType.ResultTree.Any())
                            {
                                resultAnalysis.ExpressionType.ResultTree.First().ResultTreeItems.Clear();
                            }
                        }

                        // Same cascade as the expression branch, but the output message is located
                        // through the first MatchCodeEvt entry.
                        if (resultAnalysis.CollectionType.Item is ResultMatchCode)
                        {
                            var goodReadRef = ((resultAnalysis.CollectionType.Item as ResultMatchCode)
                                        .MatchCodeEvt.First() as IReferencable).RefKey;

                            if (OutputDataFormat.OutputMessages.All(s => s.ParamId != goodReadRef))
                                return;

                            var outputMessageType =
                                OutputDataFormat.OutputMessages.First(s => s.ParamId == goodReadRef);

                            var collection = outputMessageType.MessageFields;
                            var toRemove = collection.Where(s => s.FieldType.Item is IExpressionIdToolFieldType && (s.FieldType.Item as IExpressionIdToolFieldType).ReferencedLabel == label);

                            foreach (var item in toRemove.ToList())
                            {
                                outputMessageType.MessageFields.Remove(item);
                            }

                            resultAnalysis.ExpressionType.Labels.Remove(label);

                            if (resultAnalysis.ExpressionType.Labels.Count == 0 &&
                                resultAnalysis.ExpressionType.ResultTree.Any())
                            {
                                resultAnalysis.ExpressionType.ResultTree.First().ResultTreeItems.Clear();
                            }
                        }

                    }

                    else if (resultAnalysis.MinOccurs < ResultAnalysis.Count)
                    {
                        // The whole result analysis is removed only while the task holds more
                        // analyses than its MinOccurs. For example, MinOccurs 1 with 2 analyses
                        // removes it, while MinOccurs 1 with 1 analysis keeps it.
                        ResultAnalysis.Remove(resultAnalysis);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new collection on every call, so changes to it do not reach the task. It lists
        /// Att.AbstractTaskTree rather than Att. ChannelsPassthrough and ProtocolIndexChannels can
        /// be null entries when their keys are absent.
        /// </summary>
        public ObservableCollection<object> TaskItems
        {
            get
            {
                return new ObservableCollection<object>
                {
                    OperatingMode, Att.AbstractTaskTree, OutputDataFormat, OperatingMode.GeneralSettings.AttGroups, Channels, Fieldbuses, InputsWithSettings, Outputs, Leds, Sensors, ResultAnalysis, ImagesDispatcher, ChannelsPassthrough, ProtocolIndexChannels
                };
            }
        }

        /// <summary>
        /// Same list as TaskItems, except it holds Att itself instead of its AbstractTaskTree.
        /// </summary>
        public ObservableCollection<object> TaskItemsExtended
        {
            get
            {
                return new ObservableCollection<object>
                {
                    OperatingMode, Att, OutputDataFormat, OperatingMode.GeneralSettings.AttGroups, Channels, Fieldbuses, InputsWithSettings, Outputs, Leds, Sensors, ResultAnalysis, ImagesDispatcher, ChannelsPassthrough, ProtocolIndexChannels
                };
            }
        }

        /// <summary>
        /// Reads and writes `_params["buttoninstance"]` directly, with no ContainsKey check. The
        /// setter raises "Button" after storing.
        /// </summary>
        public ISerializableObservableCollection<IInputType> Button
        {
            get { return (SerializableObservableCollection<IInputType>) _params["buttoninstance"]; }
            set
            {
                _params["buttoninstance"] = value;
                RaisePropertyChanged("Button");
            }
        }

        /// <summary>
        /// Exposes Att through the IAttBase interface. It returns the same object as Att.
        /// </summary>
        public IAttBase AttBase
        {
            get { return Att; }
        }

        /// <summary>
        /// Created empty in the constructor and only replaceable from inside the class.
        /// </summary>
        public ISet<IHardwareDependentElementIdentifier> HardwareDependentElementsIdentifiers { get; private set; }
        public bool IsMultidata
        {
            get { return OperatingMode.GeneralSettings.IsJobMultidata; }
        }

        public IOperatingModeType OperatingMode
        {
            get { return (IOperatingModeType)_params["operatingmode"]; }
        }

        public ISerializableObservableCollection<IResultAnalysisType> ResultAnalysis
        {
            get { return (SerializableObservableCollection<IResultAnalysisType>)_params["resultanalysis"]; }
        }

        public IOutputDataFormatType OutputDataFormat
        {
            get { return (IOutputDataFormatType)_params["outputdataformat"]; }
        }

        /// <summary>
        /// Replacing Att raises "Att" but not the derived TaskItems or AttBase properties.
        /// </summary>
        public IAttType Att
        {
            get { return (IAttType)_params["att"]; }
            set
            {
                _params["att"] = value;
                RaisePropertyChanged("Att");
            }
        }

        public IChannelType Channels
        {
            get { return (IChannelType)_params["channels"]; }
        }

        public IFieldbusType Fieldbuses
        {
            get { return (IFieldbusType)_params["fieldbus"]; }
        }

        public ISerializableObservableCollection<IInputType> Inputs
        {
            get { return (SerializableObservableCollection<IInputType>)_params["inputinstance"]; }
        }

        /// <summary>
        /// Returns a new collection holding the same input items as Inputs. It also copies the
        /// Inputs collection's visibility, help link, parent, image-acquisition and step-button
        /// metadata, so the copy displays like the original. Adding or removing items here does not
        /// change Inputs.
        /// </summary>
        public ISerializableObservableCollection<object> InputsWithSettings
        {
            get
            {
                var inputs = new SerializableObservableCollection<object>(Inputs)
                {
                    HardcodedVisibilityState = (Inputs as SerializableObservableCollection<IInputType>).HardcodedVisibilityState,
                    VisibilityState = (Inputs as SerializableObservableCollection<IInputType>).VisibilityState,
                    HelpLink = (Inputs as SerializableObservableCollection<IInputType>).HelpLink,
                    ParentElement = (Inputs as SerializableObservableCollection<IInputType>).ParentElement,
                    NeedAcquireImage = (Inputs as SerializableObservableCollection<IInputType>).NeedAcquireImage,
                    StepButtonNumber = (Inputs as SerializableObservableCollection<IInputType>).StepButtonNumber
                };
                // Input general settings are placed at index 0 only when the key exists and the
                // settings are not Not_visible. For example, with three inputs and visible
                // settings, the result has four items with the settings first.
                if (_params.ContainsKey("inputgeneralsettings") &&
                    (_params["inputgeneralsettings"] as DomainObjectBase).VisibilityState != VisibilityState.Not_visible)
                {
                    inputs.Insert(0, _params["inputgeneralsettings"]);
                }
                return inputs;
            }
        }

        public IInputGeneralSettingsType InputGeneralSettings
        {
            get { return (IInputGeneralSettingsType)_params["inputgeneralsettings"]; }
        }

        public IList Outputs
        {
            get { return (IList)_params["outputinstance"]; }
        }

        public ISerializableObservableCollection<IOutputType> Leds
        {
            get { return (SerializableObservableCollection<IOutputType>)_params["ledinstance"]; }
        }

        public IImagesDispatcherType ImagesDispatcher
        {
            get { return (IImagesDispatcherType)_params["imagesdispatcher"]; }
        }

        /// <summary>
        /// Unlike most sections, the key is optional. Callers get null when the task has no
        /// "channelspassthrough" entry.
        /// </summary>
        public ISerializableObservableCollection<IChannelsPassThroughType> ChannelsPassthrough
        {
            get
            {
                if (_params.ContainsKey("channelspassthrough"))
                {
                    return (ISerializableObservableCollection<IChannelsPassThroughType>)_params["channelspassthrough"];
                }
                return null;
            }
        }

        public ISerializableObservableCollection<IProtocolIndexType> ProtocolIndexChannels
        {
            get
            {
                if (_params.ContainsKey("protocolindex"))
                {
                    return (ISerializableObservableCollection<IProtocolIndexType>)_params["protocolindex"];
                }
                return null;
            }
        }

        public ICustomType CustomType
        {
            get
            {
                if (_params.ContainsKey("custom"))
                {
                    return (ICustomType)_params["custom"];
                }
                return null;
            }
        }

        /// <summary>
        /// True only when the "custom" entry exists and holds at least one value. This assumes that
        /// entry is a DomainObjectBase.
        /// </summary>
        public bool IsCustomParametersPresent
        {
            get
            {
                return _params.ContainsKey("custom") && (_params["custom"] as DomainObjectBase).Values.Count != 0;
            }
        }

        public ISensorType Sensors
        {
            get { return (ISensorType)_params["sensors"]; }
        }

        /// <summary>
        /// Outputs first, then LEDs. Union drops any item already present, using default equality.
        /// </summary>
        public IEnumerable<IOutputType> OutputsCollection
        {
            get
            {
                return Outputs.Cast<IOutputType>().Union(Leds);
            }
        }

        /// <summary>
        /// Builds a new image destination inside RunVoidAtomicMethod. With an internal RAM buffer
        /// it references the first image-saving channel, and if there is none it adds no reference.
        /// Without the buffer it sets the "imagedestination" parameter to 1 instead. The
        /// destination is appended to ImagesDispatcher in both cases.
        /// </summary>
        private void AddImageDestinationInstance()
        {
            RunVoidAtomicMethod(
                () =>
                {
                    var imagesDestinationInstance = new ImagesDestination(OwnerDocument as IExtendedXmlDocument, _baseSchema);

                    if (ImagesDispatcher.IfInternalRAMBufferPresent())
                    {
                        var imageSavingChannel = Channels.ImageSavingChannelsSet.FirstOrDefault();
                        if (imageSavingChannel != null)
                        {
                            imagesDestinationInstance.AddChannelReference(imageSavingChannel);
                        }
                    }
                    else
                    {
                        var param = imagesDestinationInstance._params["imagedestination"] as IParam<int>;
                        param.Value = 1;
                    }

                    ImagesDispatcher.ImagesDestination.Add(imagesDestinationInstance);
                });
        }

        /// <summary>
        /// Adds a passthrough entry with default configuration and the Channels context. Its source
        /// is the first available passthrough input channel, if any.
        /// </summary>
        private void AddChannelPassthroughInstance()
        {
            RunVoidAtomicMethod(
                () =>
                {
                    var channelPassthroughInstance = new ChannelsPassThroughType(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    channelPassthroughInstance.SetHardcodedDefaultConfiguration();
                    channelPassthroughInstance.ChannelsContext = Channels;

                    var firstAvailableChannel = Channels.InputChannelsPassthroughSet.FirstOrDefault();
                    if (firstAvailableChannel != null)
                    {
                        channelPassthroughInstance.SetSourceChannelReference(firstAvailableChannel);
                    }
                    ChannelsPassthrough.Add(channelPassthroughInstance);
                    // Once there are two or more entries, all keys are renumbered 1..n in
                    // collection order. For example, three entries get keys 1, 2 and 3. A single
                    // entry keeps the key set by its defaults.
                    if (ChannelsPassthrough.Count > 1)
                    {
                        int key = 0;
                        foreach (var ch in ChannelsPassthrough)
                        {
                            ch.Key = ++key;
                        }
                    }
                });
        }

        private void AddProtocolIndexInstance()
        {
            RunVoidAtomicMethod(
                () =>
                {
                    // A hidden protocol-index collection is made enabled before anything else.
                    // This stays in effect even if no instance is added below.
                    if ((ProtocolIndexChannels as SerializableObservableCollection<IProtocolIndexType>).HardcodedVisibilityState == VisibilityState.Not_visible)
                    {
                        (ProtocolIndexChannels as SerializableObservableCollection<IProtocolIndexType>).HardcodedVisibilityState = VisibilityState.Enabled;
                    }
                    var protocolIndexInstance = new ProtocolIndexType(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    protocolIndexInstance.SetHardcodedDefaultConfiguration();
                    var availableChannels = Channels.InputChannelsProtocolIndexSet.Where(chnl => (chnl as DomainObjectBase).VisibilityState != VisibilityState.Not_visible);
                    // Candidates are the visible protocol-index input channels followed by all
                    // fieldbuses. The first candidate whose ParamId is not already the source of
                    // an existing protocol index becomes the source, and the search stops there.
                    foreach (var channel in availableChannels.Cast<object>().Concat(Fieldbuses.AllFieldbuses))
                    {
                        var channel1 = channel;
                        if (ProtocolIndexChannels.All(protocolIndex => protocolIndex.SourceChannelReference.RefKey != (channel1 as IParamId).ParamId))
                        {
                            protocolIndexInstance.SetSourceChannelReference(channel);
                            break;
                        }
                    }
                    // When every candidate is already taken, the source stays null or has RefKey
                    // 0. The new instance is then discarded and nothing is added.
                    if (protocolIndexInstance.SourceChannelReference == null || protocolIndexInstance.SourceChannelReference.RefKey == 0)
                    {
                        return;
                    }

                    protocolIndexInstance.ChannelsContext = Channels;
                    protocolIndexInstance.FieldbusContext = Fieldbuses;

                    ProtocolIndexChannels.Add(protocolIndexInstance);

                    // Each new instance gets the shared ProtocolIndexChannels collection after it
                    // has been added to it.
                    protocolIndexInstance.ProtocolIndexTypes = ProtocolIndexChannels;

                    // Renumbers keys 1..n, as for passthrough entries.
                    if (ProtocolIndexChannels.Count > 1)
                    {
                        int key = 0;
                        foreach (var ch in ProtocolIndexChannels)
                        {
                            ch.Key = ++key;
                        }
                    }
                });
        }

        /// <summary>
        /// Raises change notifications for the visible protocol-index channel count and the
        /// fieldbus count, so bindings read them again.
        /// </summary>
        private void RefreshCounts()
        {
            RaisePropertyChanged(() => VisibleInputChannelsProtocolIndexCount);
            RaisePropertyChanged(() => VisibleFieldbusesCount);
        }

        /// <summary>
        /// Subscribers are kept in `_taskItemsWereTransformed`, which
        /// InvokeTaskItemsTransformedEvent raises.
        /// </summary>
        public event EventHandler TaskItemsWereTransformed
        {
            add { _taskItemsWereTransformed += value; }
            remove { _taskItemsWereTransformed -= value; }
        }

        private void InvokeTaskItemsTransformedEvent()
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot turn the call into a null invocation.
            var handler = _taskItemsWereTransformed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Chooses the channel class by exact name match. Any name not listed, including null,
        /// produces a UdpClientChannelType. `doc` is cast with `as`, so a document that is not an
        /// IExtendedXmlDocument is passed on as null.
        /// </summary>
        private Common.Interfaces.DomainObjects.IChannel GetChannel(string channelName, System.Xml.XmlDocument doc)
        {
            Common.Interfaces.DomainObjects.IChannel result;
            if (channelName == FTP_CLIENT_CHANNEL_NAME)
            {
                result = new FtpClientChannelType(channelName, doc as IExtendedXmlDocument, _baseSchema);
            }
            else if (channelName == TCP_CLIENT_CHANNEL_NAME)
            {
                result = new TcpClientChannelType(channelName, doc as IExtendedXmlDocument, _baseSchema);
            }
            else if (channelName == "tcpserverchannel")
            {
                result = new TcpServerChannelType(channelName, doc as IExtendedXmlDocument, _baseSchema);
            }
            else if (channelName == ID_NET_CHANNEL)
            {
                result = new IdNetChannelType(channelName, doc as IExtendedXmlDocument, _baseSchema);
            }
            else if (channelName == HID_CHANNEL)
            {
                result = new HidChannelType(channelName, doc as IExtendedXmlDocument, _baseSchema);
            }
            else
            {
                result = new UdpClientChannelType(channelName, doc as IExtendedXmlDocument, _baseSchema);
            }
            return result;
        }

        /// <summary>
        /// Same name-based choice for fieldbuses. Any unmatched name falls back to
        /// HmsFieldbusChannelType.
        /// </summary>
        private Common.Interfaces.DomainObjects.IFieldbus GetFieldbus(string channelName, System.Xml.XmlDocument doc)
        {
            Common.Interfaces.DomainObjects.IFieldbus result;
            if (channelName == ETHERNET_IP_CHANNEL_NAME)
            {
                result = new EthernetIpChannelType(channelName, doc as IExtendedXmlDocument, _baseSchema);
            }
            else if (channelName == MODBUS_CLIENT_CHANNEL_NAME)
            {
                result = new ModbusClientChannelType(channelName, doc as IExtendedXmlDocument, _baseSchema);
            }
            else if (channelName == MODBUS_SERVER_CHANNEL_NAME)
            {
                result = new ModbusServerChannelType(channelName, doc as IExtendedXmlDocument, _baseSchema);
            }
            else if (channelName == PROFINET_CHANNEL_NAME)
            {
                result = new ProfinetIOChannelType(channelName, doc as IExtendedXmlDocument, _baseSchema);
            }
            else
            {
                result = new HmsFieldbusChannelType(channelName, doc as IExtendedXmlDocument, _baseSchema);
            }
            return result;
        }
    }
}
