using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using DomainObjects.Base;
using DomainObjects.Helpers;
using DomainObjects.PluginObjects.OutputDataformat;
using DomainObjects.PluginObjects.ResultAnalys;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using DomainObjectsInterfaces;
using BaseInterfaces;
using DomainObjectsInterfaces.Interfaces;
using DomainObjectsInterfaces.Interfaces.Job;
using GalaSoft.MvvmLight.Threading;
using Image = System.Windows.Controls.Image;

namespace DomainObjects
{
    /// <summary>
    /// The task (session).
    /// </summary>
    public partial class Task : DomainObjectBase, ITaskType
    {
        #region Private Methods

        /// <summary>
        /// Clears the main serial events.
        /// </summary>
        private void ClearMainSerialEvents(ISerialChannelType mainSerrialChannel)
        {/*
             * operating mode
             *      - AcquisitionTrigger
             *      - reading phase on
             *      - reading phase off
             */
            this.OperatingMode.AcquisitionTrigger.RemoveEvent(mainSerrialChannel);
            // Each operating-mode trigger drops its own reference to the removed channel.
            this.OperatingMode.ReadingPhaseOffType.RemoveEvent(mainSerrialChannel);
            this.OperatingMode.ReadingPhaseOn.RemoveEvent(mainSerrialChannel);
            /*
             * attributes
             */
            foreach (var output in OutputsCollection)
            {
                // Both the rising-edge and the falling-edge link are cleared on every output.
                output.RemoveRisingEvent(mainSerrialChannel);
                output.RemoveFallingEvent(mainSerrialChannel);
            }
            // Attribute groups in general settings may also refer to the channel.
            foreach (var attribute in OperatingMode.GeneralSettings.AttGroups)
            {
                attribute.RemoveEvent(mainSerrialChannel);
            }
            /*
             * dataformat
             *      - messages
             *          - fields
             *              - protocol index
             * 
             *      - protocol indexes
             */
            foreach (var message in OutputDataFormat.OutputMessages)
            {
                // Channel references inside messages are cleared here; fields that refer to
                // protocol indexes are removed separately below.
                message.RemoveChannelReference(mainSerrialChannel);
            }
            //Remove all the dataformats int oprotocol index tabs protocol indexes as well.
            //remove the fields in the output message.
            if (this.ProtocolIndexChannels != null)
            {
                // Looped with Any/First and removed one at a time, so the collection is never
                // changed while a LINQ query is still walking it. Output fields that point at a
                // protocol index are removed before the index itself, so no field is left holding
                // a key to a missing index.
                while (ProtocolIndexChannels.Any(pIndex => pIndex.SourceChannelReference.RefKey == mainSerrialChannel.ParamId))
                {
                    var protocolIndex = ProtocolIndexChannels.First(pIndex => pIndex.SourceChannelReference.RefKey == mainSerrialChannel.ParamId);

                    foreach (var message in this.OutputDataFormat.OutputMessages)
                    {
                        // Fields match on the index's SourceChannelReference key, which the outer
                        // loop has already tied to the removed channel's ParamId.
                        while (message.MessageFields.Any(field => field.FieldType.Item is IProtocolIndexFieldType && (field.FieldType.Item as IProtocolIndexFieldType).ProtocolIndexReference.RefKey == protocolIndex.SourceChannelReference.RefKey))
                        {
                            // Each pass removes one matching field and searches again. The loop
                            // ends when Any finds none, so a message with no such field is left
                            // untouched.
                            message.MessageFields.Remove(message.MessageFields.First(field => field.FieldType.Item is IProtocolIndexFieldType && (field.FieldType.Item as IProtocolIndexFieldType).ProtocolIndexReference.RefKey == protocolIndex.SourceChannelReference.RefKey));
                        }
                    }
                    // Removing the index is what lets the outer while loop end; without this line
                    // it would find the same index forever.
                    this.ProtocolIndexChannels.Remove(protocolIndex);
                }
            }
        }

        /// <summary>
        /// Adds the label referenced field to message.
        /// </summary>
        private void AddLabelReferencedFieldToMessage(PluginObjects.ResultAnalys.Label label,
                                                      IOutputMessageType message)
        {
            // The field and its field type are built on the same owner document and schema as this
            // task, so the new field belongs to the same XML document.
            var newMessageField = new PluginObjects.OutputDataformat.MessageField(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
            var exprIdFieldType = new PluginObjects.OutputDataformat.ExpressionIdToolFieldType(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);

            //Populate the elements into the tool field.
            exprIdFieldType.ReferencedLabel = label;

            //Populate the tool field.
            newMessageField.FieldType.Item = exprIdFieldType;

            //Populate the Message
            message.MessageFields.Add(newMessageField);
        }
        /// <summary>
        /// Removes the analysis event references.
        /// </summary>
        /// <param name="resultAnalysis">The result analysis.</param>
        private void RemoveAnalysisEventReferences(IResultAnalysisType resultAnalysis)
        {
            foreach (var eventItem in resultAnalysis.CollectionType.EventsSet)
            {
                //Remove the message for the event
                if (eventItem.Message != null)
                {
                    // The event's output message is removed together with the event; a null
                    // Message is skipped.
                    OutputDataFormat.OutputMessages.Remove(eventItem.Message);
                }
                //Remove event relationships.
                foreach (IOutputType outputType in OutputsCollection)
                {
                    // The matching references are copied into a new collection before removal, so
                    // AnalysisEvents can be changed inside the loop without invalidating the Where
                    // query.
                    foreach (
                        var logicReference in
                            new ObservableCollection<IAnalysisEvtReferenceType>(outputType.RisingEdgeEvents.
                                                                                    AnalysisEvents.Where(
                                                                                        s => s.RefKey == eventItem.ParamId
                                                                                        )))
                    {
                        outputType.RisingEdgeEvents.AnalysisEvents.Remove(logicReference);
                    }
                    foreach (
                        var logicReference in
                            new ObservableCollection<IAnalysisEvtReferenceType>(outputType.FallingEdgeEvents.
                                                                                    AnalysisEvents.Where(
                                                                                        s => s.RefKey == eventItem.ParamId
                                                                                        )))
                    {
                        outputType.FallingEdgeEvents.AnalysisEvents.Remove(logicReference);
                    }
                }
            }
        }
        /// <summary>
        /// Cleans the label referenced message fields.
        /// </summary>
        /// <param name="label">The label.</param>
        private void CleanLabelReferencedMessageFields(ILabel label)
        {
            foreach (var message in OutputDataFormat.OutputMessages)
            {
                // Same remove-one-and-search-again pattern, because a message can hold more than
                // one field for the same label. Labels are compared by reference, not by key.
                while (
                    message.MessageFields.Any(
                        s =>
                        s.FieldType.Item is IExpressionIdToolFieldType &&
                        (s.FieldType.Item as IExpressionIdToolFieldType).ReferencedLabel == label))
                {
                    message.MessageFields.Remove(
                        message.MessageFields.First(
                            s =>
                            s.FieldType.Item is IExpressionIdToolFieldType &&
                            (s.FieldType.Item as IExpressionIdToolFieldType).ReferencedLabel == label));
                }
            }
        }
        /// <summary>
        /// Performs the hardcoded actions for new type of Expression added.
        /// </summary>
        /// <param name="resultAnalysis">The result analysis.</param>
        private void PerformHardcodedActionsForNewExpressionType(IResultAnalysisType resultAnalysis)
        {
            if (resultAnalysis.CollectionType.Item is IResultExpressionDataType)
            {
                PerformHardcodedActionsForResultExpression(resultAnalysis);
            }
            else if (resultAnalysis.CollectionType.Item is IResultMatchCodeDataType)
            {
                PerformHardcodedActionsForResultMatchCode(resultAnalysis);
            }
            else if (resultAnalysis.CollectionType.Item is IResultCollectionDataType)
            {
                PerformHardcodedActionsForResultCollection(resultAnalysis);
            }
            else if (resultAnalysis.CollectionType.Item is IResultPresentationDataType)
            {
                PerformHardcodedActionsForResultPresentation(resultAnalysis);
            }

            // Runs for every result analysis, including types that match none of the branches
            // above, which leave NoReadMode unchanged.
            CheckTimeoutForAllOtputsAndLeds();
        }
        /// <summary>
        /// Performs the hardcoded actions for result presentation.
        /// </summary>
        /// <param name="resultAnalysis"></param>
        private void PerformHardcodedActionsForResultPresentation(IResultAnalysisType resultAnalysis)
        {
            // Presentation is the only type that sets NoReadMode to 0; expression, match code and
            // collection set it to 1.
            resultAnalysis.NoReadMode = (int)enumResultAnalysisNoReadModeType.NoRead;
            AddOutputHardcodedReferencesToSuccessAndFailureEvents(resultAnalysis);
        }
        /// <summary>
        /// Performs the hardcoded actions for result collection.
        /// </summary>
        /// <param name="resultAnalysis">The result analysis.</param>
        private void PerformHardcodedActionsForResultCollection(IResultAnalysisType resultAnalysis)
        {
            (resultAnalysis.CollectionType.Item as ResultCollectionDataType).ExpectedMinElementsChanged += OnExpectedMinElementsChanged;
            resultAnalysis.NoReadMode = (int)enumResultAnalysisNoReadModeType.Fail;
            AddOutputHardcodedReferencesToSuccessAndFailureEvents(resultAnalysis);
        }
        /// <summary>
        /// Performs the hardcoded actions for result match code.
        /// </summary>
        /// <param name="resultAnalysis">The result analysis.</param>
        private void PerformHardcodedActionsForResultMatchCode(IResultAnalysisType resultAnalysis)
        {
            resultAnalysis.NoReadMode = (int)enumResultAnalysisNoReadModeType.Fail;
            AddOutputHardcodedReferencesToSuccessAndFailureEvents(resultAnalysis);
        }
        /// <summary>
        /// Performs the hardcoded actions for result expression.
        /// </summary>
        /// <param name="resultAnalysis">The result analysis.</param>
        private void PerformHardcodedActionsForResultExpression(IResultAnalysisType resultAnalysis)
        {
            resultAnalysis.NoReadMode = (int)enumResultAnalysisNoReadModeType.Fail;
            AddOutputHardcodedReferencesToSuccessAndFailureEvents(resultAnalysis);
        }

        /// <summary>
        /// Adds the output hardcoded references to success and failure events.
        /// </summary>
        /// <param name="resultAnalysis">The result analysis.</param>
        private void AddOutputHardcodedReferencesToSuccessAndFailureEvents(IResultAnalysisType resultAnalysis)
        {
            // Items that do not derive from EventContainerBase get no hardcoded output or LED
            // links.
            var eventContainerBase = (resultAnalysis.CollectionType.Item as EventContainerBase);
            if (eventContainerBase == null)
                return;
            // The failure event is linked before the success event. Each link is added only when
            // that event exists.
            AddOutputHarcodedReferencesToFailureEvent(eventContainerBase);
            AddOutputHarcodedReferencesToSuccessEvent(eventContainerBase);
        }
        /// <summary>
        /// Adds the output harcoded references to success event.
        /// </summary>
        /// <param name="eventContainerBase">The event container base.</param>
        private void AddOutputHarcodedReferencesToSuccessEvent(EventContainerBase eventContainerBase)
        {
            var goodReadEvt = eventContainerBase.GetSuccessEvent();
            if (goodReadEvt != null)
            {
                // Outputs are matched by position: index 1 takes the success event, so at least
                // two outputs are needed.
                if (Outputs.Count >= 2) // The second output is the "GOOD"
                    (Outputs[1] as IOutputType).AddEvent(goodReadEvt, true);

                // A LED getter is called a second time after its null check, so the LED it returns
                // must not change in between.
                if (GetGoodReadLed() != null)
                    GetGoodReadLed().AddEvent(goodReadEvt, true);

                if (GetGreenSpotLed() != null)
                    GetGreenSpotLed().AddEvent(goodReadEvt, true);
            }
        }
        /// <summary>
        /// Adds the output harcoded references to failure event.
        /// </summary>
        /// <param name="eventContainerBase">The event container base.</param>
        private void AddOutputHarcodedReferencesToFailureEvent(EventContainerBase eventContainerBase)
        {
            var noReadEvt = eventContainerBase.GetFailureEvent();
            if (noReadEvt != null)
            {
                // Index 0 takes the failure event, so at least one output is needed.
                if (Outputs.Count >= 1) // The first output is the "NO"
                    (Outputs[0] as IOutputType).AddEvent(noReadEvt, true);

                if (this.GetStatusLed() != null)
                    GetStatusLed().AddEvent(noReadEvt, true);

                if (GetRedSpotLed() != null)
                    GetRedSpotLed().AddEvent(noReadEvt, true);
            }
        }

        /// <summary>
        /// Referneces the message field to new label.
        /// </summary>
        /// <param name="resultAnalysis">The result analysis.</param>
        /// <param name="label">The label.</param>
        private void ReferenceMessageFieldToNewLabel(IResultAnalysisType resultAnalysis,
                                                     PluginObjects.ResultAnalys.Label label)
        {
            IResultCollectionEvent resultEvent;
            if (resultAnalysis.CollectionType.Item is ResultExpressionDataType)
            {
                // Uses the first good-read event of an expression. Any item that is not a
                // ResultExpressionDataType is cast to ResultMatchCode, and First throws if the
                // event list is empty.
                resultEvent = (resultAnalysis.CollectionType.Item as ResultExpressionDataType).GoodReadEvt.First();
            }
            else
            {
                resultEvent = (resultAnalysis.CollectionType.Item as ResultMatchCode).MatchCodeEvt.First();
            }

            // Create a message for this expression if one doesn't already exist
            var msg = OutputDataFormat.OutputMessages.FirstOrDefault(s => s.ParamId == resultEvent.RefKey);
            // If the event has no message yet, AddMessageForEvent creates it and the label is not
            // added here. Only an existing message gets a new label field directly.
            if (msg == null)
            {
                // The trailing null and 0 arguments are passed as they stand; the label itself is
                // not handed on.
                AddMessageForEvent(resultEvent, resultAnalysis, null, 0);
            }
            else
            {
                AddLabelReferencedFieldToMessage(label, msg);
            }
        }

        /// <summary>
        /// Clears the result analysis items related to removed tool.
        /// </summary>
        /// <param name="nodeTool">The node tool.</param>
        private void ClearResultAnalysisItemsRelatedToRemovedTool(IImageProcessingToolType nodeTool)
        {
            // First remove any label elements that will need to be updated
            foreach (var resultAnalysis in new ObservableCollection<IResultAnalysisType>(ResultAnalysis))
            {
                // Labels are cleared only when there are any, but the result element check below
                // runs for every analysis.
                if (resultAnalysis.ExpressionType.Labels.Any())
                {
                    ClearLabelsRelatedToRemovedIpt(nodeTool, resultAnalysis);
                }
                RemoveResultElementRelatedToRemovedIpt(nodeTool, resultAnalysis);
            }
        }
        /// <summary>
        /// Removes the result element related to removed ipt.
        /// </summary>
        /// <param name="nodeTool">The node tool.</param>
        /// <param name="resultAnalysis">The result analysis.</param>
        private static void RemoveResultElementRelatedToRemovedIpt(IImageProcessingToolType nodeTool,
                                                                   IResultAnalysisType resultAnalysis)
        {
            // Only the first element that refers to the tool is considered, so at most one element
            // is removed on each call.
            var resultElementType =
                resultAnalysis.ExpressionType.ResultElementTypes.FirstOrDefault(
                    s => s.Item is IIdToolReference && (s.Item as IIdToolReference).RefKey == nodeTool.ParamId);
            if (resultElementType != null)
            {
                var resultElements = resultAnalysis.ExpressionType.ResultElementTypes as
                                     SerializableObservableCollection<IResultElementType>;
                // A result element is only removed while the collection holds more than MinOccurs
                // items. At the minimum the element is kept even though it still refers to the
                // removed tool. For example, with MinOccurs 1 and one element, nothing is removed.
                if (resultElements.MinOccurs < resultElements.Count)
                {
                    resultAnalysis.ExpressionType.RemoveResultElement(resultElementType);
                }
            }
        }
        #endregion Private Methods
    }

}
