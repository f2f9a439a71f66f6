namespace DomainObjects
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml;

    using Base;

    using Common;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using Common.Interfaces.Job;
    using Common.Interfaces.Job.Base;

    using DomainObjects.Helpers;
    using DomainObjects.PluginObjects;
    using DomainObjects.PluginObjects.ATT;
    using DomainObjects.PluginObjects.ATT.Base;
    using DomainObjects.PluginObjects.OutputDataformat;
    using DomainObjects.PluginObjects.PassthroughChannels;
    using DomainObjects.PluginObjects.ResultAnalys;
    using DomainObjectsInterfaces.Interfaces.Job;

    using ApplicationDiagnostics;

    public partial class Task
    {
        /// <summary>
        /// Add an att group to the task object.
        /// </summary>
        /// <returns>the added att group</returns>
        #region Methods

        public IAttGroupsType AddAttGroup()
        {
            // Groups only exist when a binning criterion is chosen; with
            // GroupSelectionCriterion.NoGroup nothing is added and null is returned.
            if (OperatingMode.GeneralSettings.GroupSelectionCriteria != (int)GroupSelectionCriterion.NoGroup)
            {
                // Per-parameter notifications are off during the whole construction, and one
                // atomic change event is raised at the end instead.
                IsEnabledParamChangedNotification = false;
                FillExistingGroupEvent();

                var newGroup = new AttGroups((IExtendedXmlDocument)OwnerDocument, _baseSchema);
                newGroup.ChannelsContext = Channels;
                newGroup.InputsContext = Inputs;
                
                AddEventForAttGroup(newGroup);
                OperatingMode.GeneralSettings.AttGroups.Add(newGroup);

                // Takes the first group holding more than one tree item and moves its second item
                // into the new group. If no group has more than one item, the new group starts empty.
                var firstTree = OperatingMode.GeneralSettings.AttGroups.FirstOrDefault(s => s.TreeItemsList.Count > 1);

                if (firstTree != null)
                {
                    ReInsertAttTreeItem(newGroup, firstTree.TreeItemsList[1], 0);
                }

                IsEnabledParamChangedNotification = true;
                InvokeAtomicChangeEvent(false, false);
                return newGroup;
            }

            return null;
        }

        /// <summary>
        /// Re inserts the att tree item in the group.
        /// </summary>
        /// <param name="attGroup">
        /// The att group.
        /// </param>
        /// <param name="attTreeItemType">
        /// The att tree item type.
        /// </param>
        /// <param name="index">
        /// The index.
        /// </param>
        public void ReInsertAttTreeItem(IAttGroupsType attGroup, IAttTreeItemType attTreeItemType, int index)
        {
            RunVoidAtomicMethod(
                delegate
                    {
                        var oldAttGroup =
                            OperatingMode.GeneralSettings.AttGroups.FirstOrDefault(
                                s => s.TreeItemsList.Contains(attTreeItemType));

                        // Nothing is done when the item belongs to no group, or when it would be a
                        // move to its own current index, or when another target group already holds
                        // it, so a duplicate insert never happens.
                        if (oldAttGroup == null || (oldAttGroup == attGroup && index == oldAttGroup.TreeItemsList.IndexOf(attTreeItemType))
                            || (oldAttGroup != attGroup && attGroup.TreeItemsList.Contains(attTreeItemType)))
                        {
                            return;
                        }
                        // The item is removed from its old group before the insert index is worked
                        // out, so the index is computed on the final item set.
                        oldAttGroup.RemoveAttTreeItem(attTreeItemType);
                        // The index argument is used only for the no-op check above; the real
                        // position comes from GetRightIndex.
                        var rightIndex = GetRightIndex(attGroup, attTreeItemType);
                        attGroup.TreeItemsList.Insert(rightIndex, attTreeItemType);
                    });
        }

        /// <summary>
        /// Gets the object of the task matching the given element and its param id.
        /// </summary>
        /// <param name="obj">
        /// The element to look for.
        /// </param>
        /// <returns>
        /// The matching object.
        /// </returns>
        public object GetObjectByParamId(object obj)
        {
            var identifObj = obj as XmlElement;
            if (identifObj == null)
            {
                return null;
            }

            // Searches all descendants with the same local name as the given element, not only
            // direct children.
            var nodes = SelectNodes(".//" + identifObj.LocalName);
            // Elements carrying a ParamId must match by ParamId; if none matches, null is returned
            // instead of falling back to the first node.
            if (obj is IParamId)
            {
                foreach (var node in nodes)
                {
                    if (node is IParamId && (node as IParamId).ParamId == (obj as IParamId).ParamId)
                    {
                        return node;
                    }
                }

                return null;
            }
            
            // Without a ParamId, the first element with that name in document order is taken.
            return nodes.Count > 0 ? nodes[0] : null;
        }

        /// <summary>
        /// Gets the appropriate list.
        /// </summary>
        /// <param name="lastCurrentItem">
        /// The last current item.
        /// </param>
        /// <returns>
        /// The appropriate list.
        /// </returns>
        public object GetList(IList lastCurrentItem)
        {
            if (lastCurrentItem is IEnumerable<IOutputType>)
            {
                // Outputs and LEDs share the IOutputType list type, so the element name of the
                // first item tells them apart. An empty list always maps to Outputs.
                return (lastCurrentItem as IEnumerable<IOutputType>).Any()
                       && (((lastCurrentItem as IEnumerable<IOutputType>).First()) as XmlElement).LocalName == "ledinstance"
                       ? Leds as object
                       : Outputs;
            }

            if (lastCurrentItem is IEnumerable<ISensorType>)
            {
                return Sensors;
            }

            if (lastCurrentItem is IEnumerable<IResultAnalysisType>)
            {
                return ResultAnalysis;
            }

            return null;
        }

        /// <summary>
        /// Add an image processing tool to the taskobject.
        /// </summary>
        /// <param name="iptTreeItem">the tree item of tool to insert</param>
        /// <param name="parent">the parentof the tool to insert</param>
        /// <param name="currentIptTreeItem">Tool currently selected</param>
        /// <param name="notifyObjectChanged">if true notify object changed</param>
        public bool AddImageProcessingTool(IImageProcessingToolTreeItemType iptTreeItem, IAbstractTreeItem parent, IImageProcessingToolTreeItemType currentIptTreeItem = null, bool notifyObjectChanged = true)
        {
            var itemAdded = false;
            // The capacity check leaves out the item itself, so a tool that is already a child of
            // this parent can be re-added without counting twice. Example: MaxOccurs 3 and
            // children [A, B, tool] give 3 > 2, which passes.
            if (((parent.ChildItems as SerializableObservableCollection<IImageProcessingToolTreeItemType>).MaxOccurs) > parent.ChildItems.Count(s => s != iptTreeItem))
            {
                IsEnabledParamChangedNotification = false;                

                // RefKey is copied from the tool's ParamId before the tool is added, so result
                // elements and references created next can resolve to it.
                iptTreeItem.RefKey = (iptTreeItem.ImageProcessingTool as IParamId).ParamId;
                Att.AddImageProcessingTool(iptTreeItem, parent);
                // Filters produce no result, so only non-filter tools get a result element in each
                // existing result analysis.
                if (iptTreeItem.ImageProcessingTool != null && !iptTreeItem.ImageProcessingTool.IsFilter)
                {
                    // in respect to when result element were created before the tools are added the added element need to be in respett the current tool
                    foreach (var resultAnalysisType in ResultAnalysis)
                    {
                        AddResultElement(iptTreeItem.ImageProcessingTool, resultAnalysisType);
                    }
                }
                // PRQA S 3357 4
                if (currentIptTreeItem != null && iptTreeItem.ImageProcessingTool.IsFilter)
                {
                    Att.MoveImageProcessingTool(currentIptTreeItem, iptTreeItem);
                }
                else
                {
                    iptTreeItem.ImageProcessingTool.ResizeToFit(parent);
                }

                IsEnabledParamChangedNotification = true;
                if (notifyObjectChanged)
                {
                    InvokeAtomicChangeEvent(false, true);
                }

                itemAdded = true;
            }
            else if ((parent.ChildItems as ICollection<IImageProcessingToolTreeItemType>).Contains(iptTreeItem))
            {
                // When the parent is full but already holds the item, the item is taken out again,
                // so an over-capacity item never stays in the tree.
                parent.RemoveChild(iptTreeItem, true);
            }
            
            // This runs whether or not the add succeeded, so filters always end up expanded.
            if (iptTreeItem.ImageProcessingTool.IsFilter)
            {
                (iptTreeItem as AbstractTreeItem).IsExpanded = true;
                if (parent is IIarTreeItemType)
                {
                    ExpandCurrentIar();
                }
            }

            return itemAdded;
        }

        /// <summary>
        /// Remove an image processing tool from the taskobject.
        /// </summary>
        /// <param name="iptTreeItem">The tree item to remove</param>
        /// <param name="notifyObjectChanged">if true notify object changed</param>
        public void RemoveImageProcessingTool(IImageProcessingToolTreeItemType iptTreeItem, bool notifyObjectChanged = true)
        {
            var imgTool = iptTreeItem.ImageProcessingTool;
            IsEnabledParamChangedNotification = false;

            if (Att.ImageProcessingTools.Any())
            {
                ClearResultAnalysisItemsRelatedToRemovedTool(imgTool);
            }
            else
            {
                // if there are no tools in schema, then remove all remaining result elements
                IEnumerable<IResultAnalysisType> copiedResultAnalysis = new ObservableCollection<IResultAnalysisType>(ResultAnalysis);
                foreach (var resultAnalysisType in copiedResultAnalysis)
                {
                    // Result analyses are removed only while more of them exist than their
                    // MinOccurs, so the required minimum stays in place.
                    if (resultAnalysisType.MinOccurs < ResultAnalysis.Count)
                    {
                        RemoveResultAnalysis(resultAnalysisType);
                    }
                }
            }

            // Related result items are cleared before the tool is removed from Att.
            Att.RemoveImageProcessingTool(iptTreeItem);

            IsEnabledParamChangedNotification = true;
            if (notifyObjectChanged)
            {
                InvokeAtomicChangeEvent(false, true);
            }
        }

        /// <summary>
        /// Expand all items in the available iar on the left
        /// </summary>
        public void ExpandCurrentIar()
        {
            (((Att as Att).CurrentIarTreeItem) as AbstractTreeItem).IsExpanded = true;
            // The expansion goes recursively through the whole subtree of the current IAR item.
            foreach (AbstractTreeItem child in (Att as Att).CurrentIarTreeItem.ChildItems)
            {
                child.IsExpanded = true;
                ExpandChildren(child);
            }
        }

        /// <summary>
        /// Method to Expand children.
        /// </summary>
        /// <param name="abstractTaskTree">
        /// Abstract tree item to expand.
        ///     <see cref="AbstractTreeItem">
        /// Tree with tool structure to expand.
        ///     </see>
        /// </param>
        public void ExpandChildren(AbstractTreeItem abstractTaskTree)
        {
            foreach (AbstractTreeItem child in abstractTaskTree.ChildItems)
            {
                child.IsExpanded = true;
                ExpandChildren(child);
            }
        }

        public bool AddHardwareDependentElement(BaseInterfaces.IHardwareDependentElementIdentifier element)
        {
            return HardwareDependentElementsManager.AddHardwareDependentElement(this, element);
        }

        public bool RemoveHardwareDependentElement(BaseInterfaces.IHardwareDependentElementIdentifier element)
        {
            return HardwareDependentElementsManager.RemoveHardwareDependentElement(this, element);
        }

        //-----------------------------------------------------------------------------------------------
        // MD Sync Start Options Conditional Logic
        // this settings is valid for Eec, arm target and PDS SDK it defines which channels to make visible
        // in the interface based on master/slave mode definition
        // this operations are performed only if there are no existing active objects of passrhough and outputDF
        //-----------------------------------------------------------------------------------------------
        /// <summary>
        /// Defines the default values for the passthrough and output dataformat relariong to master multidata mode
        /// </summary>
        public void DefaultMasterMultidataStartOptions()
        {
            // adds a passthrough channel object with "unattached" and "seondary" walues
            // the source channel must be set to the available idNet channel and output channel 
            // must be set to the available hardware in channel configuration (first idNet and first available)
            AddPassthroughChannel();
            // The null checks do not cover empty collections; First() throws if no passthrough
            // channel, IdNet channel or channel exists.
            if (ChannelsPassthrough != null && Channels.IdNetChannels != null)
            {
                //PRQA S 0310 1
                ((ChannelsPassThroughType)ChannelsPassthrough.First()).SetSourceChannelReference(Channels.IdNetChannels.First());

                //PRQA S 0310 1
                ((ChannelsPassThroughType)ChannelsPassthrough.First()).AddOutputChannelReferenceWithCheck((Channels.AllChannels.First() as IParamId).ParamId);
            }
        }

        /// <summary>
        /// Defines the default values for the passthrough and output dataformat relariong to slave multidata mode
        /// </summary>
        public void DefaultSlaveMultidataStartOptions()
        {
            if (Channels.IdNetChannels != null)
            {
                // clears all the output messages and add only one available idNet channels to be able to pass the validation 
                foreach (var outputMessageTye in OutputDataFormat.OutputMessages)
                {
                    // Each output message keeps exactly one channel reference, the first IdNet
                    // channel. When IdNetChannels is null, the messages are left unchanged.
                    outputMessageTye.OutputChannelReferences.Clear();
                    outputMessageTye.AddChannelReference(Channels.IdNetChannels.First());
                }
            }
        }

        protected override void PostParse()
        {
            // handle post parsing logic for our domain objects
            // here we can do common clean up logic need to maintain our referential integrity
            // and desired functionality
            if (OperatingMode.GeneralSettings.AttGroups != null && OperatingMode.GeneralSettings.AttGroups.Count != 0)
            {
                // Contexts have to be wired after parsing, because parsed objects do not know the
                // task's channel and fieldbus collections.
                foreach (var attGroup in OperatingMode.GeneralSettings.AttGroups)
                {
                    attGroup.ChannelsContext = Channels;
                    attGroup.FieldbusesContext = Fieldbuses;
                }
            }

            if (ChannelsPassthrough != null && ChannelsPassthrough.Count != 0)
            {
                foreach (var channeslPassthroug in ChannelsPassthrough)
                {
                    channeslPassthroug.ChannelsContext = Channels;
                    channeslPassthroug.FieldbusContext = Fieldbuses;
                }

                // update the keys of the added channels
                if (ChannelsPassthrough.Count > 1)
                {
                    // Keys are renumbered from 1 in list order, so three channels get keys 1, 2
                    // and 3. A single channel keeps its parsed key.
                    var key = 0;
                    foreach (var channeslPassthroug in ChannelsPassthrough)
                    {
                        channeslPassthroug.Key = ++key;
                    }
                }
            }

            if (ProtocolIndexChannels != null && ProtocolIndexChannels.Count != 0)
            {
                foreach (ProtocolIndexType pITypes in ProtocolIndexChannels)
                {
                    pITypes.ChannelsContext = Channels;
                    pITypes.FieldbusContext = Fieldbuses;
                    // Each protocol index gets the whole list as a back-reference so it can see
                    // its siblings.
                    pITypes.ProtocolIndexTypes = ProtocolIndexChannels;
                }

                // update the keys of the added channels
                if (ProtocolIndexChannels.Count > 1)
                {
                    var key = 0;
                    foreach (var pITypes in ProtocolIndexChannels)
                    {
                        pITypes.Key = ++key;
                    }
                }

                //Protocol index may not have an output message is IP was removed in any circumstance.
                //Set the output message reference in IP fields if any.
                foreach (var outputMessageType in OutputDataFormat.OutputMessages)
                {
                    foreach (var field in outputMessageType.MessageFields)
                    {
                        if (field.FieldType.Item is IProtocolIndexFieldType)
                        {
                            (field.FieldType.Item as IProtocolIndexFieldType).ProtocolIndexSubscription();
                        }
                    }
                }
            }

            if (OperatingMode.ReadingPhaseOn != null)
            {
                OperatingMode.ReadingPhaseOn.ChannelsContext = Channels;
                OperatingMode.ReadingPhaseOn.FieldbusesContext = Fieldbuses;
            }

            if (OperatingMode.ReadingPhaseOffType != null)
            {
                OperatingMode.ReadingPhaseOffType.ChannelsContext = Channels;
                OperatingMode.ReadingPhaseOffType.FieldbusesContext = Fieldbuses;
            }

            if (OperatingMode.AcquisitionTrigger != null)
            {
                // The acquisition trigger gets its own copy of Inputs, so later changes to Inputs
                // do not reach it through this collection.
                OperatingMode.AcquisitionTrigger.InputsContext = new ObservableCollection<IInputType>(Inputs);
            }

            foreach (var imageDestination in ImagesDispatcher.ImagesDestination)
            {
                imageDestination.ChannelsContext = Channels;
            }

            foreach (var item in Leds)
            {
                (item as DomainObjectBase).TranslationId = (Leds as SerializableObservableCollection<IOutputType>).TranslationId;
            }

            // The subscription is made on every PostParse call; calling it more than once attaches
            // the handler repeatedly.
            OperatingMode.GeneralSettings.OpModeTypeChanged += OpModeTypeValueChanged; //PRQA S 3388
            // resolve references of outputfields and resultanalysistypes
            foreach (var resultAnalysisType in ResultAnalysis)
            {
                foreach (var resultElement in resultAnalysisType.ExpressionType.ResultElementTypes)
                {
                    // RefKey 0 or below means no tool reference, and such elements are skipped.
                    if (resultElement.Item is IIdToolReference && (resultElement.Item as IIdToolReference).RefKey > 0)
                    {
                        // initialize reference to current task tool
                        if (Att.IsCurrentIarTreeItemEmpty && Att.AbstractTaskTree.IarTreeItems != null)
                        {
                            Att.CurrentIarTreeItem = Att.AbstractTaskTree.IarTreeItems.First();
                        }
                        // If no tool with that ParamId exists, Tool is set to null.
                        resultElement.Tool = Att.ImageProcessingTools.FirstOrDefault(s => s.ParamId == (resultElement.Item as IIdToolReference).RefKey);
                    }
                }

                foreach (var eventItem in resultAnalysisType.CollectionType.EventsSet)
                {
                    if (eventItem.RefKey > 0)
                    {
                        var outputMessage = OutputDataFormat.OutputMessages.FirstOrDefault(s => s.ParamId == eventItem.RefKey);
                        if (outputMessage != null)
                        {
                            // The output message is tied back to the result analysis whose event
                            // references it.
                            outputMessage.AnalysisContext = resultAnalysisType;
                            eventItem.Message = outputMessage;

                            // Only expression and match-code collections have labels that message
                            // fields can point to.
                            if (resultAnalysisType.CollectionType.Item is ResultExpressionDataType || resultAnalysisType.CollectionType.Item is ResultMatchCode)
                            {
                                foreach (var field in eventItem.Message.MessageFields)
                                {
                                    if (field.FieldType.Item is ExpressionIdToolFieldType && (field.FieldType.Item as ExpressionIdToolFieldType).RefKey > 0)
                                    {
                                        var label =
                                            resultAnalysisType.ExpressionType.Labels.FirstOrDefault(
                                                s => s.ParsedParamId == (field.FieldType.Item as ExpressionIdToolFieldType).RefKey);

                                        (field.FieldType.Item as ExpressionIdToolFieldType).ReferencedLabel = label;
                                    }

                                    if (field.FieldType.Item is ExpressionQIndexToolFieldType && (field.FieldType.Item as IReferencable).RefKey > 0)
                                    {
                                        var label = resultAnalysisType.ExpressionType.Labels.FirstOrDefault(s => s.ParsedParamId == (field.FieldType.Item as IReferencable).RefKey);
                                        (field.FieldType.Item as ExpressionQIndexToolFieldType).ReferencedLabel = label;
                                    }
                                }
                            }
                        }
                    }
                }

                resultAnalysisType.ExpressionType.CreateTreeStructure();

                (resultAnalysisType as ResultAnalysis).NoReadModeChanged += OnNoReadModeChanged;
                (resultAnalysisType as ResultAnalysis).PartialReadModeChanged += OnPartialReadModeChanged;
                (resultAnalysisType as ResultAnalysis).MulReadModeChanged += OnMulreadModeChanged;

                if (resultAnalysisType.CollectionType.Item is ResultCollectionDataType)
                {
                    (resultAnalysisType.CollectionType.Item as ResultCollectionDataType).ExpectedMinElementsChanged +=
                        OnExpectedMinElementsChanged;
                }

                // This call runs once per result analysis inside the loop.
                Sensors.EncoderSensor.HardcodeVisibilityManaging();
            }

            // ResultAnalysis must contain at least one entry, otherwise First() throws.
            MarkOutputMessageType(ResultAnalysis.First().CollectionType.Item);
            PresetChannelsVisibility(null);
            ManageAttGroupsVisibility();
            EnumerateResultAnalasys();
        }
        #endregion Methods

        public void ArrangeTreeItemsInGroup(IAttGroupsType group)
        {
            // The recipes are walked in acquisition order, and the group's tree items are placed
            // at consecutive indices 0, 1, 2 and so on. Items with no matching recipe are left in
            // place.
            IsEnabledParamChangedNotification = false;
            int index = 0;

            foreach (var recipe in Att.ImageAcquisitionSettings.ImageAcquisitionRecipes)
            {
                var itemGroup = group.TreeItemsList.FirstOrDefault(s => (s as IReferencable).RefKey == recipe.ParamId);
                if (itemGroup != null)
                {
                    ReInsertAttTreeItem(group, itemGroup, index);
                    index++;
                }
            }

            IsEnabledParamChangedNotification = true;
        }
    }
}
