/*
 * Keeps the Task's att groups, result-analysis failure events, output messages and result elements
 * consistent with one another when job settings change. Event handlers such as
 * OnExpectedMinElementsChanged and OpModeTypeValueChanged do their work inside RunVoidAtomicMethod
 * and then adjust shared collections: OutputDataFormat.OutputMessages, the first entry of
 * ResultAnalysis, and OperatingMode.GeneralSettings.AttGroups. The att group helpers choose an
 * input or channel to attach to a group, and move tree items out of a group before it is deleted.
 * Other helpers remove image processing tool branches bottom-up, and wire new result elements into
 * expressions, labels and messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.Enums;
using Common.Helpers;
using Common.Helpers.ContainerAccessor;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.PluginObjects;
using DomainObjects.PluginObjects.OutputDataformat;
using DomainObjects.PluginObjects.ResultAnalys;
using DomainObjects.PluginObjects.ResultAnalys.Events;

namespace DomainObjects
{
    /// <summary>
    /// Class that represents a Task from the job.
    /// </summary>
    public partial class Task : DomainObjectBase, ITaskType
    {
        #region Private members

        #region Undo/Redo helper methods

        /// <summary>
        /// Method that removes the empty message when there is no remaining event within it.
        /// </summary>
        private void RemoveEmptyMessage()
        {
            // The search runs only when the first result analysis has no more events than there
            // are output messages. For example, 3 events and 4 messages means at least one message
            // is referenced by none of those events; equal counts are searched as well.
            if (ResultAnalysis.First().CollectionType.EventsSet.Count() <= OutputDataFormat.OutputMessages.Count)
            {
                // Only a None or Other message that no event in the first result analysis
                // references counts as empty. Remove is called even when none is found, so the
                // null case must be tolerated by the collection.
                var emptyMessage = OutputDataFormat.OutputMessages.FirstOrDefault(s => (((s as OutputMessage).EventType == EnumMessageEventType.None) || ((s as OutputMessage).EventType == EnumMessageEventType.Other)) && ResultAnalysis.First().CollectionType.EventsSet.All(d => d.RefKey != s.ParamId));
                OutputDataFormat.OutputMessages.Remove(emptyMessage);
            }
        }

        #endregion

        /// <summary>
        /// Handles a change of a result collection's expected minimum element count, where value is
        /// the new minimum. A positive value under Fail no-read mode adds a failure event and, if
        /// needed, a failure message; zero removes them.
        /// </summary>
        private void OnExpectedMinElementsChanged(object sender, int value)
        {
            // The whole update runs as a single call through RunVoidAtomicMethod, so the early
            // return below only leaves the lambda.
            RunVoidAtomicMethod(new Action(() =>
            {
                var resultCollectionDataType = sender as ResultCollectionDataType;
                // Senders of any other type are ignored, and no transformed notification is raised
                // for them.
                if (resultCollectionDataType == null)
                {
                    return;
                }

                // A failure event is created only once per collection and only in Fail no-read
                // mode. A positive minimum under any other mode, or one where a failure event
                // already exists, changes nothing except raising the notification at the end.
                if (value > 0 && !resultCollectionDataType.FailureEvent.Any() && ResultAnalysis.First().NoReadMode == (int)enumResultAnalysisNoReadModeType.Fail)
                {
                    IResultCollectionEvent resultCollectionEvent;
                    if (!resultCollectionDataType.FailureEvent.Any())
                    {
                        resultCollectionEvent = new FailureEvent(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        // The new event takes its Key from the result analysis whose collection
                        // item is this data type. First with a predicate throws
                        // InvalidOperationException when no analysis matches.
                        resultCollectionEvent.Key = ResultAnalysis.First(s => s.CollectionType.Item == resultCollectionDataType).Key;
                        resultCollectionDataType.FailureEvent.Add(resultCollectionEvent as IFailureEvtType);
                    }
                    else
                    {
                        resultCollectionEvent = resultCollectionDataType.FailureEvent.First();
                    }
                    (resultCollectionEvent as DomainObjectBase).VisibilityState = VisibilityState.Enabled;

                    //Add output message of type fail if there is none yet.
                    var outputFailMessage = OutputDataFormat.OutputMessages.FirstOrDefault(s => (s as OutputMessage).EventType == EnumMessageEventType.Failure);
                    // All failure events share one failure message. A new message is built and
                    // linked only when no output message has EventType Failure yet.
                    if (outputFailMessage == null)
                    {
                        var message = new OutputMessage(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        message.EventType = EnumMessageEventType.Failure;
                        // The new message gets exactly one field, typed as a custom field.
                        var field = new MessageField(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        var customFieldType = new CustomFieldType(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        field.FieldType.Item = customFieldType;
                        message.MessageFields.Add(field);
                        OutputDataFormat.OutputMessages.Add(message);
                        resultCollectionEvent.Message = message;

                        // The message is tied to the first channel, or to none when the task has
                        // no channels.
                        var firstSubOrdinateChild = Channels.AllChannels.FirstOrDefault();
                        if (firstSubOrdinateChild != null)
                        {
                            message.AddChannelReference(firstSubOrdinateChild);
                        }
                    }
                }
                else if (value == 0)
                {
                    // A minimum of zero undoes the positive case: it removes the failure message,
                    // then the collection's failure event.
                    var failEvent = resultCollectionDataType.FailureEvent.FirstOrDefault();
                    //Remove message (if there is one).
                    var message = OutputDataFormat.OutputMessages.FirstOrDefault(s => (s as OutputMessage).EventType == EnumMessageEventType.Failure || (s as OutputMessage).EventType == EnumMessageEventType.NoRead);
                    if (message != null)
                    {
                        // The first Failure or NoRead message is removed only if every event it
                        // references is a failure event, or it references none. A message that is
                        // also used by other event kinds stays.
                        if (message.ReferencedEvents.All(s => s is IFailureEvtType) || !message.ReferencedEvents.Any())
                        {
                            OutputDataFormat.OutputMessages.Remove(message);
                        }
                    }
                    if (failEvent != null)
                    {
                        resultCollectionDataType.FailureEvent.Remove(failEvent);
                    }
                }

                // Subscribers are notified after every handled change, including a positive value
                // that created nothing.
                if (_taskItemsWereTransformed != null)
                {
                    _taskItemsWereTransformed(this, EventArgs.Empty);
                }
            }));
        }

        /// <summary>
        /// Gives each att group that has no input events one event, chosen by AddEventForAttGroup.
        /// </summary>
        private void FillExistingGroupEvent()
        {
            foreach (var group in OperatingMode.GeneralSettings.AttGroups)
            {
                if (!group.InputEvents.Any())
                {
                    AddEventForAttGroup(group);
                }
            }
        }

        #region Undo/Redo helper methods

        /// <summary>
        /// Attaches an input to the group when a free one exists, otherwise the first channel. If
        /// there are neither inputs nor channels, the group is left unchanged.
        /// </summary>
        private void AddEventForAttGroup(IAttGroupsType group)
        {
            var freeInput = GetFreeInputForAttGroupSequence();
            if (Inputs.Count != 0 && freeInput != null)
            {
                var attGroupsType = OperatingMode.GeneralSettings.AttGroups.FirstOrDefault(s => s.InputEvents.Any(d => d.RefKey == freeInput.ParamId));
                // The level is looked up before AddEvent, from a group that already uses the
                // chosen input. An input no group uses gets level 0. An input whose group's first
                // event has level 0 gets 1, and any other level gives 0, so groups sharing an
                // input alternate levels.
                var newLevel = attGroupsType == null ? 0 : ((attGroupsType.InputEvents.First())["level"] as IParam<int>).Value == 0 ? 1 : 0;
                group.AddEvent(freeInput);
                // Only the group's first input event is set. It is the new one only when the group
                // had no input events before.
                if (group.InputEvents.Any())
                {
                    ((group.InputEvents.First())["level"] as IParam<int>).Value = newLevel;
                }
            }
            else if (Channels.AllChannels.Count() != 0)
            {
                // The channel path is used when the task has no inputs, or when every input is
                // already connected to the maximum number of groups.
                var channel = GetFreeChannelForAttGroupSequence();
                group.AddEvent(channel);
            }
        }

        private ISubordinateChild GetFreeChannelForAttGroupSequence()
        {
            return Channels.AllChannels.FirstOrDefault();
        }

        private IInputType GetFreeInputForAttGroupSequence()
        {
            // Prefers the first input referenced by no att group. Failing that, it takes the first
            // input referenced by fewer groups than MAX_ATT_GROUP_CONNECTED_COUNT_PER_INPUT, and
            // returns null when all inputs are at that limit.
            return Inputs.FirstOrDefault(input => OperatingMode.GeneralSettings.AttGroups.Count(s => s.InputEvents.Any(d => d.RefKey == input.ParamId)) == 0) ?? Inputs.FirstOrDefault(input => OperatingMode.GeneralSettings.AttGroups.Count(s => s.InputEvents.Any(d => d.RefKey == input.ParamId)) < MAX_ATT_GROUP_CONNECTED_COUNT_PER_INPUT);
        }

        #endregion

        #region Undo/Redo helper methods

        private int GetRightIndex(IAttGroupsType attGroup, IAttTreeItemType attTreeItemType)
        {
            // Gives the sorted insertion index by counting items with a smaller Key. For example,
            // with keys 1, 4 and 7, an item with Key 5 gets index 2. Both sides must be
            // AttTreeItem instances.
            return attGroup.TreeItemsList.Count(currentItem => (currentItem as AttTreeItem).Key < (attTreeItemType as AttTreeItem).Key);
        }

        private void RemoveAttGroup(IAttGroupsType attGroupsType)
        {
            RunVoidAtomicMethod(new Action(() =>
            {
                // Items go to the first other group. When the given group is the only one, nothing
                // is moved or removed.
                var targetGroup = OperatingMode.GeneralSettings.AttGroups.FirstOrDefault(s => s != attGroupsType);
                if (targetGroup == null)
                {
                    return;
                }
                // RemoveAttTreeItem shrinks the list, so the loop keeps taking the first item
                // until the list is empty. This keeps the items in their original order in the
                // target group.
                while (attGroupsType.TreeItemsList.Any())
                {
                    var item = attGroupsType.TreeItemsList.First();
                    attGroupsType.RemoveAttTreeItem(item);
                    targetGroup.TreeItemsList.Add(item);
                }
                OperatingMode.GeneralSettings.AttGroups.Remove(attGroupsType);

                //Rearrange group events.
                if (OperatingMode.GeneralSettings.AttGroups.Count == 1)
                {
                    // When a single group remains, its items are rearranged with
                    // ArrangeTreeItemsInGroup.
                    ArrangeTreeItemsInGroup(OperatingMode.GeneralSettings.AttGroups.First());
                }
            }));
        }

        #endregion

        /// <summary>
        /// Removes a branch depth-first, children before their parent. The loop walks a copy of
        /// ChildItems because each removal changes the live collection.
        /// </summary>
        private void RemoveIptTreeBranch(IAbstractTreeItem selectedIarTreeItem)
        {
            foreach (var item in new ObservableCollection<IAbstractTreeItem>(selectedIarTreeItem.ChildItems))
            {
                RemoveIptTreeBranch(item);
            }
            if (selectedIarTreeItem is IImageProcessingToolTreeItemType)
            {
                RemoveImageProcessingTool(selectedIarTreeItem as IImageProcessingToolTreeItemType, false);
            }
        }

        //Get tool type of all child nodes and child tree nodes recursively.
        private List<IImageProcessingToolType> GetTreeNodeTools(IImageProcessingToolTreeItemType ipt, List<IImageProcessingToolType> returnValue = null)
        {
            // All recursive calls add to the same list, so the result is the tools in pre-order,
            // each node before its children. Every child is cast to
            // IImageProcessingToolTreeItemType by the foreach.
            if (returnValue == null)
            {
                returnValue = new List<IImageProcessingToolType>();
            }
            returnValue.Add(ipt.ImageProcessingTool);
            foreach (IImageProcessingToolTreeItemType child in ipt.ChildItems)
            {
                if (child.ChildItems != null && child.ChildItems.Any())
                {
                    GetTreeNodeTools(child, returnValue);
                }
                else
                {
                    returnValue.Add(child.ImageProcessingTool);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Event method for opmode type value changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="eventArgs">The event arguments</param>
        private void OpModeTypeValueChanged(object sender, EventArgs eventArgs)
        {
            // Handles a change of operating mode type by running OnOperatingModeChanged as one
            // atomic call.
            RunVoidAtomicMethod(new Action(OnOperatingModeChanged));
        }

        /// <summary>
        /// Brings the task items that depend on the operating mode in line with it: the encoder
        /// sensor's input visibility and the attention group options.
        /// </summary>
        private void OnOperatingModeChanged()
        {
            Sensors.EncoderSensor.HardcodeVisibilityManaging();
            ManageAttGroupsVisibility();
        }

        /// <summary>
        /// Attention groups can only split several acquisition recipes, so the group selection is
        /// offered only while the job has more recipes than the schema minimum.
        /// </summary>
        private void ManageAttGroupsVisibility()
        {
            // Visibility compares the recipe count with the collection's MinOccurs. With MinOccurs
            // 1, two recipes show the start acquisition setting and one recipe hides it.
            var recipes = Att.ImageAcquisitionSettings.ImageAcquisitionRecipes;
            (OperatingMode.GeneralSettings as GeneralOpModeSettings).SetStartAcquisitionVisibility(
                recipes.Count > (recipes as SerializableObservableCollection<IImageAcquisitionRecipeType>).MinOccurs);
        }

        /// <summary>
        /// Adds a result element referencing the tool to the analysis, placing it according to the
        /// kind of the analysis's collection item. Other kinds leave the analysis unchanged.
        /// </summary>
        private void AddResultElement(IImageProcessingToolType tool, IResultAnalysisType resultAnalysis)
        {
            var resultElement = new ResultElement(OwnerDocument as IExtendedXmlDocument, _baseSchema);
            if (resultElement != null)
            {
                resultElement.SetToolReference(tool);
                // Presentation and collection data types take the element directly in their
                // expression.
                if (resultAnalysis.CollectionType.Item is IResultPresentationDataType || resultAnalysis.CollectionType.Item is IResultCollectionDataType)
                {
                    resultAnalysis.ExpressionType.AddResultElement(resultElement);
                }
                else if (resultAnalysis.CollectionType.Item is IResultExpressionDataType || resultAnalysis.CollectionType.Item is IResultMatchCodeDataType)
                {
                    // Expression and match code types wrap the element in a new label, resolved
                    // from the container, and add that label to the expression.
                    var newLabel = ContainerAccessor.Current.ResolveExternalType<Common.Interfaces.DomainObjects.ILabel>(_baseSchema);
                    newLabel.ResultItems.Add(resultElement);
                    resultAnalysis.ExpressionType.Labels.Add(newLabel);
                    IResultCollectionEvent resultEvent;
                    // Any item that is not a ResultExpressionDataType is cast to ResultMatchCode
                    // and uses its first MatchCodeEvt. Expressions use their first GoodReadEvt.
                    if (!(resultAnalysis.CollectionType.Item is ResultExpressionDataType))
                    {
                        resultEvent = (resultAnalysis.CollectionType.Item as ResultMatchCode).MatchCodeEvt.First();
                    }
                    else
                    {
                        resultEvent = (resultAnalysis.CollectionType.Item as ResultExpressionDataType).GoodReadEvt.First();
                    }
                    // The event's message is found by matching its RefKey to a message ParamId. If
                    // none matches, a new message is created and linked to the event.
                    var message = OutputDataFormat.OutputMessages.FirstOrDefault(s => s.ParamId == resultEvent.RefKey);
                    if (message == null)
                    {
                        message = new OutputMessage(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        OutputDataFormat.OutputMessages.Add(message);
                        resultEvent.Message = message;
                    }
                    if (message.MessageFields.Any(s => s.FieldType.Item is ExpressionIdToolFieldType &&
                                                       (s.FieldType.Item as ExpressionIdToolFieldType).ReferencedLabel == newLabel))
                    {
                        return;
                    }
                    // A field typed as ExpressionIdToolFieldType pointing at the new label is
                    // appended, so the message carries that label's result.
                    var field = new MessageField(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    var expressionIdToolFieldType = new ExpressionIdToolFieldType(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    expressionIdToolFieldType.ReferencedLabel = newLabel;
                    field.FieldType.Item = expressionIdToolFieldType;
                    message.MessageFields.Add(field);
                }
            }
        }

        #endregion
    }
}
