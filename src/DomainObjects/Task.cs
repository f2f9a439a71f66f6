using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using BaseInterfaces;
using DomainObjects.Base;
using DomainObjects.PluginObjects.ResultAnalys;
using DomainObjects.PluginObjects.OutputDataformat;
using Localization;
using GalaSoft.MvvmLight.Messaging;
using ApplicationDiagnostics;

namespace DomainObjects
{
    public partial class Task : DomainObjectBase, ITaskType
    {
        #region Constants

        /// <summary>
        /// Physical Id of status LED
        /// </summary>
        private const string STATUS_LED_NAME = "Led_Status";

        /// <summary>
        /// Physical Id of Good read LED
        /// </summary>
        private const string GOOD_READ_LED_NAME = "Led_Good";

        /// <summary>
        /// Physical Id of LED for red spot
        /// </summary>
        private const string RED_SPOT_LED_NAME = "Led_RedSpot";

        /// <summary>
        /// Physical Id of LED for green spot
        /// </summary>
        private const string GREEN_SPOT_LED_NAME = "Led_GreenSpot";

        /// <summary>
        /// Physical channel name of a usb adapter
        /// </summary>
        private const string SERIAL_CHANNEL_USB_ADAPTER = "Serialchannel_UsbAdapter";

        /// <summary>
        /// Physical channel name of a tcp server
        /// </summary>
        private const string MATRIX_TCP_SERVER_NAME = "tcpserverchannel";

        /// <summary>
        /// physical channel name of the EtherNet/IP interface
        /// </summary>
        private const string ETHERNET_IP_CHANNEL_NAME = "ethernetipchannel";

        /// <summary>
        /// physical channel name of the Fieldbus modbus client interface
        /// </summary>
        private const string MODBUS_CLIENT_CHANNEL_NAME = "modbusclientchannel";

        /// <summary>
        /// physical channel name of the Fieldbus modbus server interface
        /// </summary>
        private const string MODBUS_SERVER_CHANNEL_NAME = "modbusserverchannel";

        /// <summary>
        /// physical channel name of the Fieldbus profinet interface
        /// </summary>
        private const string PROFINET_CHANNEL_NAME = "profinetiochannel";

        /// <summary>
        /// physical channel name of the Tcp interface
        /// </summary>
        private const string TCP_CLIENT_CHANNEL_NAME = "tcpclientchannel";

        /// <summary>
        /// physical channel name of the Tcp server interface
        /// </summary>
        private const string TCP_SERVER_CHANNEL_NAME = "tcpserverchannel";

        /// <summary>
        /// physical channel name of the UDP interface
        /// </summary>
        private const string UDP_CLIENT_CHANNEL_NAME = "udpclientchannel";

        /// <summary>
        /// physical channel name of the FTP uploader interface
        /// </summary>
        private const string FTP_CLIENT_CHANNEL_NAME = "ftpclientchannel";

        /// <summary>
        /// physical channel name of the IdNet interface
        /// </summary>
        private const string ID_NET_CHANNEL = "idnetchannel";

        /// <summary>
        /// physical channel name of the Usb Keyborad Wedge interface
        /// </summary>
        private const string HID_CHANNEL = "hidchannel";

        /// <summary>
        /// maximum attention group connected per input(1 for devices configured without idnet
        /// </summary>
        private const int MAX_ATT_GROUP_CONNECTED_COUNT_PER_INPUT = 2;

        /// <summary>
        /// warning: fixed value: this indicates that the family devices inherit the healthMonitoring for collections and later visibility
        /// </summary>
        private const string HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M120 = "M120";

        /// <summary>
        /// warning: fixed value: this indicates that the family devices inherit the healthMonitoring for collections and later visibility
        /// </summary>
        private const string HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M210 = "M210";

        /// <summary>
        /// Physical channel name of the main serial interface.
        /// </summary>
        private const string SERIAL_CHANNEL_MAIN = "Serialchannel_Main";
        #endregion

        #region Private variables


        /// <summary>
        /// Set for devices connected through IdNet; those allow up to two attention groups per
        /// input instead of one.
        /// </summary>
        private bool _withIdNet;

        private bool _isM210USBDevice;

        private bool _isM120Device;

        /// <summary>
        /// store the source list of the displayed enum with key=id
        /// </summary>
        private Dictionary<int, string> _outputInternalTriggerEnumSource;

        /// <summary>
        /// Handlers of MainChannelChanged.
        /// </summary>
        private System.EventHandler _mainChannelChanged;

        /// <summary>
        /// Handlers of TaskItemsWereTransformed.
        /// </summary>
        private System.EventHandler _taskItemsWereTransformed;
        #endregion
        #region Properties
        #endregion

        #region Output Message

        #endregion

        #region Led

        /// <summary>
        /// Gets the status led.
        /// </summary>
        /// <returns></returns>
        private IOutputType GetStatusLed()
        {
            // Each LED is found by its fixed physical id; null is returned when the device has no
            // such LED.
            return Leds.FirstOrDefault(s => s.PhysicalId == STATUS_LED_NAME);
        }

        /// <summary>
        /// Gets the green spot led.
        /// </summary>
        /// <returns></returns>
        private IOutputType GetGreenSpotLed()
        {
            // Returns null when no green spot LED is configured.
            return Leds.FirstOrDefault(s => s.PhysicalId == GREEN_SPOT_LED_NAME);
        }

        /// <summary>
        /// Gets the good read led.
        /// </summary>
        /// <returns></returns>
        private IOutputType GetGoodReadLed()
        {
            // Returns null when no good read LED is configured.
            return Leds.FirstOrDefault(s => s.PhysicalId == GOOD_READ_LED_NAME);
        }

        /// <summary>
        /// Gets the red spot led.
        /// </summary>
        /// <returns></returns>
        private IOutputType GetRedSpotLed()
        {
            // Returns null when no red spot LED is configured.
            return Leds.FirstOrDefault(s => s.PhysicalId == RED_SPOT_LED_NAME);
        }

        #endregion

        /// <summary>
        /// check the timeout for outputs and leds: only for LMS, otherwise the outputs are correlated with one output-message which
        /// determinates the timing behaviour
        /// </summary>
        private void CheckTimeoutForAllOtputsAndLeds()
        {
            // Outputs is an untyped IList; each element is cast to IOutputType, and a non-matching
            // element yields null and throws here.
            foreach (object output in Outputs)
            {
                (output as IOutputType).FallingEdgeEvents.IsTimeoutChecked = true;
            }
            // Every LED gets the same timeout check as the outputs, so LED and output timing stay
            // in step.
            foreach (IOutputType led in Leds)
            {
                led.FallingEdgeEvents.IsTimeoutChecked = true;
            }
        }

        #region OutputEvents

        /// <summary>
        /// adds output-external-events on the added result analysis type to the global outputdataformat
        /// </summary>
        /// <param name="resultAnalysis"></param>
        private void RefreshEventsStates(IResultAnalysisType resultAnalysis)
        {
            // Replays the current modes as if they had just changed, so the events and messages
            // match an analysis that was only just added.
            OnNoReadModeChanged(resultAnalysis, resultAnalysis.NoReadMode);
            OnMulreadModeChanged(resultAnalysis, resultAnalysis.MultipleReadMode);
            OnPartialReadModeChanged(resultAnalysis, resultAnalysis.PartialReadMode);
        }

        /// <summary>
        /// A result analysis in no-read mode reports a missing code with a no-read event, in fail
        /// mode with a failure event; the other event and its message are removed.
        /// </summary>
        private void OnNoReadModeChanged(object sender, int mode)
        {
            var resultAnalysis = sender as DomainObjects.PluginObjects.ResultAnalys.ResultAnalysis;
            var eventContainer = resultAnalysis == null ? null : resultAnalysis.CollectionType.Item as EventContainerBase;
            if (eventContainer == null)
            {
                return;
            }

            RunVoidAtomicMethod(() =>
            {
                if (mode == (int)enumResultAnalysisNoReadModeType.Fail)
                {
                    RemoveNoReadEvent(eventContainer, resultAnalysis);
                    AddFailureEvent(eventContainer);
                }
                else
                {
                    RemoveFailureEvent(eventContainer, resultAnalysis);
                    AddNoReadEvent(eventContainer);
                }
            });
        }

        /// <summary>
        /// The multiple-read event and its message exist only while the mode is enabled.
        /// </summary>
        private void OnMulreadModeChanged(object sender, int mode)
        {
            var resultAnalysis = sender as DomainObjects.PluginObjects.ResultAnalys.ResultAnalysis;
            var eventContainer = resultAnalysis == null ? null : resultAnalysis.CollectionType.Item as EventContainerBase;
            if (eventContainer == null)
            {
                return;
            }

            RunVoidAtomicMethod(() =>
            {
                if (mode == (int)EnumNoMulread.Enabled)
                {
                    AddMultipleReadEvent(eventContainer);
                }
                else
                {
                    RemoveMulReadEvent(eventContainer, resultAnalysis);
                }
            });
        }

        /// <summary>
        /// The partial-read event and its message exist only while partial reads are reported on
        /// their own, not treated as a no-read or a good read.
        /// </summary>
        private void OnPartialReadModeChanged(object sender, int mode)
        {
            var resultAnalysis = sender as DomainObjects.PluginObjects.ResultAnalys.ResultAnalysis;
            var eventContainer = resultAnalysis == null ? null : resultAnalysis.CollectionType.Item as EventContainerBase;
            if (eventContainer == null)
            {
                return;
            }

            RunVoidAtomicMethod(() =>
            {
                if (mode == (int)EnumPartialRead.Enabled)
                {
                    AddPartialReadEvent(eventContainer);
                }
                else
                {
                    RemovePartialReadEvent(eventContainer, resultAnalysis);
                }
            });
        }

        /// <summary>
        /// Gives every output message the event type of the result event that refers to it, so the
        /// messages of the no-read, failure, multiple-read and partial-read events can be found
        /// again (the type is not written to the job).
        /// </summary>
        private void MarkOutputMessageType(object collectionItem)
        {
            var eventContainer = collectionItem as EventContainerBase;
            if (eventContainer == null)
            {
                return;
            }

            foreach (var message in OutputDataFormat.OutputMessages.OfType<OutputMessage>())
            {
                if (eventContainer.HasNoReadEvent && eventContainer.NoReadEvent.Any(s => s.RefKey == message.ParamId))
                {
                    message.EventType = EnumMessageEventType.NoRead;
                }
                else if (eventContainer.HasFailureEvent && eventContainer.FailureEvent.Any(s => s.RefKey == message.ParamId))
                {
                    message.EventType = EnumMessageEventType.Failure;
                }
                else if (eventContainer.HasMultipleReadEvent && eventContainer.MultipleReadEvent.Any(s => s.RefKey == message.ParamId))
                {
                    message.EventType = EnumMessageEventType.MultipleRead;
                }
                else if (eventContainer.HasPartialReadEvent && eventContainer.PartialReadEvent.Any(s => s.RefKey == message.ParamId))
                {
                    message.EventType = EnumMessageEventType.PartialRead;
                }
            }
        }

        /// <summary>
        /// adds output-external-events on the added result analysis type to the global outputdataformat
        /// </summary>
        /// <param name="eventContainer"></param>
        private void AddNoReadEvent(EventContainerBase eventContainer)
        {
            
            // A null result means the container added nothing, for example because the event
            // already existed, so no message is needed.
            IResultCollectionEvent eventInstance = eventContainer.AddNoReadEvent(ResultAnalysis);
            //only if we really added
            if (eventInstance == null)
            {
                return;
            }
            // The match succeeds on any existing NoRead message or on one whose ParamId equals the
            // event's RefKey, so a second NoRead event never gets its own message.
            IOutputMessageType message = OutputDataFormat.OutputMessages.FirstOrDefault(s =>
                     (s as DomainObjects.PluginObjects.OutputDataformat.OutputMessage).EventType == EnumMessageEventType.NoRead

            || s.ParamId == eventInstance.RefKey);


            // Only one message per event type is kept, so a new one is created only when none
            // exists yet.
            if (message == null)//(no output default for every task)
            {
                // Only the first result analysis is passed, so the new message is tied to the
                // default analysis even when several are configured.
                AddMessageForEvent(eventInstance, ResultAnalysis.First()/*we wanted the default event only*/);
            }

        }

        /// <summary>
        /// adds output-external-events on the added result analysis type to the global outputdataformat
        /// </summary>
        /// <param name="eventContainer"></param>
        private void AddFailureEvent(EventContainerBase eventContainer)
        {
            IResultCollectionEvent eventInstance = eventContainer.AddFailureEvent(ResultAnalysis);
            //only if we really added
            if (eventInstance == null)
            {
                return;
            }


            // Matches an existing Failure message, so only one failure message is kept.
            IOutputMessageType message = OutputDataFormat.OutputMessages.FirstOrDefault(s =>
                     (s as DomainObjects.PluginObjects.OutputDataformat.OutputMessage).EventType == EnumMessageEventType.Failure

            || s.ParamId == eventInstance.RefKey);


            if (message == null)//(no output default for every task)
            {
                AddMessageForEvent(eventInstance, ResultAnalysis.First()/*we wanted the default event only*/);
            }
        }

        /// <summary>
        /// adds output-external-events on the added result analysis type to the global outputdataformat
        /// </summary>
        /// <param name="eventContainer"></param>
        private void AddPartialReadEvent(EventContainerBase eventContainer)
        {
            IResultCollectionEvent eventInstance = eventContainer.AddPartialReadEvent(ResultAnalysis);
            //only if we really added
            if (eventInstance == null)
            {
                return;
            }


            IOutputMessageType message = OutputDataFormat.OutputMessages.FirstOrDefault(s =>
                (s as DomainObjects.PluginObjects.OutputDataformat.OutputMessage).EventType == EnumMessageEventType.PartialRead
            || s.ParamId == eventInstance.RefKey);


            if (message == null)//(no output default for every task)
            {
                AddMessageForEvent(eventInstance, ResultAnalysis.First()/*we wanted the default event only*/);
            }
        }

        /// <summary>
        /// adds output-external-events on the added result analysis type to the global outputdataformat
        /// </summary>
        /// <param name="eventContainer"></param>
        private void AddMultipleReadEvent(EventContainerBase eventContainer)
        {
            IResultCollectionEvent eventInstance = eventContainer.AddMulReadEvent(ResultAnalysis);
            //only if we really added
            if (eventInstance == null)
            {
                return;
            }

            IOutputMessageType message = OutputDataFormat.OutputMessages.FirstOrDefault(s =>
                (s as DomainObjects.PluginObjects.OutputDataformat.OutputMessage).EventType == EnumMessageEventType.MultipleRead
            || s.ParamId == eventInstance.RefKey);


            if (message == null)//(no output default for every task)
            {
                AddMessageForEvent(eventInstance, ResultAnalysis.First()/*we wanted the default event only*/);
            }
        }


        /// <summary>
        /// removes output-external-events on the added result analysis type to the global outputdataformat
        /// </summary>
        /// <param name="eventContainer"></param>
        private void RemoveNoReadEvent(EventContainerBase eventContainer, DomainObjects.PluginObjects.ResultAnalys.ResultAnalysis resultAnalysis)
        {
            if (eventContainer.HasNoReadEvent)
            {
                // Only the first no-read event is removed; others stay in the container.
                INoReadEvtType changeItem = eventContainer.NoReadEvent.First();

                // The message link is cleared before the lookup and removal below, so the event no
                // longer points at a message that may be deleted.
                changeItem.Message = null;

                IOutputMessageType message = OutputDataFormat.OutputMessages.FirstOrDefault(s =>
                 (s as DomainObjects.PluginObjects.OutputDataformat.OutputMessage).EventType == EnumMessageEventType.NoRead);

                RemoveReferencedOrEmptyMessage(message, resultAnalysis);

                // The event is removed only after its message has been dealt with; moving this
                // earlier leaves a message with no event to reach it.
                eventContainer.NoReadEvent.Remove(changeItem);
            }
        }

        /// <summary>
        /// removes output-external-events on the added result analysis type to the global outputdataformat
        /// </summary>
        /// <param name="eventContainer"></param>
        private void RemoveFailureEvent(EventContainerBase eventContainer, DomainObjects.PluginObjects.ResultAnalys.ResultAnalysis resultAnalysis)
        {
            if (eventContainer.HasFailureEvent)
            {
                IFailureEvtType changeItem = eventContainer.FailureEvent.First();

                changeItem.Message = null;

                // Matches a Failure or a NoRead message, whichever comes first, so removing a
                // failure event can remove the NoRead message instead.
                IOutputMessageType message = OutputDataFormat.OutputMessages.FirstOrDefault(s =>
                  (s as DomainObjects.PluginObjects.OutputDataformat.OutputMessage).EventType == EnumMessageEventType.Failure
                || (s as DomainObjects.PluginObjects.OutputDataformat.OutputMessage).EventType == EnumMessageEventType.NoRead);

                RemoveReferencedOrEmptyMessage(message, resultAnalysis);

                eventContainer.FailureEvent.Remove(changeItem);
            }
        }

        /// <summary>
        /// removes output-external-events on the added result analysis type to the global outputdataformat
        /// </summary>
        /// <param name="eventContainer"></param>
        private void RemoveMulReadEvent(EventContainerBase eventContainer, DomainObjects.PluginObjects.ResultAnalys.ResultAnalysis resultAnalysis)
        {
            if (eventContainer.HasMultipleReadEvent)
            {
                // Only the first multiple-read event is removed.
                IMultipleReadEvtType changeItem = eventContainer.MultipleReadEvent.First();

                changeItem.Message = null;

                IOutputMessageType message = OutputDataFormat.OutputMessages.FirstOrDefault(s =>
                 (s as DomainObjects.PluginObjects.OutputDataformat.OutputMessage).EventType == EnumMessageEventType.MultipleRead);

                RemoveReferencedOrEmptyMessage(message, resultAnalysis);

                eventContainer.MultipleReadEvent.Remove(changeItem);
            }
        }

        /// <summary>
        /// removes output-external-events on the added result analysis type to the global outputdataformat
        /// </summary>
        /// <param name="eventContainer"></param>
        private void RemovePartialReadEvent(EventContainerBase eventContainer, DomainObjects.PluginObjects.ResultAnalys.ResultAnalysis resultAnalysis)
        {
            if (eventContainer.HasPartialReadEvent)
            {
                // Only the first partial-read event is removed.
                IPartialReadEvtType changeItem = eventContainer.PartialReadEvent.First();

                changeItem.Message = null;

                IOutputMessageType message = OutputDataFormat.OutputMessages.FirstOrDefault(s =>
                (s as DomainObjects.PluginObjects.OutputDataformat.OutputMessage).EventType == EnumMessageEventType.PartialRead);

                RemoveReferencedOrEmptyMessage(message, resultAnalysis);

                eventContainer.PartialReadEvent.Remove(changeItem);
            }
        }


        /// <summary>
        /// if a referenced message is available remove the message of every referenced event
        /// if its empty, delete all existing messages with no (internal) fieldlist referenced (default external result); default internal is only message/event (success read)
        /// </summary>
        /// <param name="referencedMessage"></param>
        /// <param name="resultAnalysis"></param>
        private void RemoveReferencedOrEmptyMessage(IOutputMessageType referencedMessage, DomainObjects.PluginObjects.ResultAnalys.ResultAnalysis resultAnalysis)
        {
            // With a message found, every event in the analysis that refers to it by RefKey loses
            // its link before the message is removed, so no event keeps a dangling reference.
            if (referencedMessage != null)
            {
                //remove message reference to every event
                var eventItems = resultAnalysis.CollectionType.EventsSet.Where(s => s.RefKey == referencedMessage.ParamId);
                foreach (var eventItem in eventItems)
                {
                    eventItem.Message = null;
                }
                OutputDataFormat.OutputMessages.Remove(referencedMessage);
            }
            else//there is no missing resultanalysis or the missing resultanalysis has no event-mode == message with referenced id, so message is empty
            {
                //remove Message
                RemoveEmptyMessage();
            }
        }

        #endregion


        #region EventAndMessageAdd

        /// <summary>
        /// adds output-external-events on the added result analysis type to the global outputdataformat
        /// </summary>
        /// <param name="resultAnalysis"></param>
        /// <param name="eventItem"></param>
        private void AddMessageForEvent(IResultCollectionEvent eventItem, IResultAnalysisType resultAnalysis
                                        , SerializableObservableCollection<IOutputMessageType> oldMessages = null, int messageNumber = default(int))
        {
            // The event builds its own message, which is added to the shared output format before
            // any links are set.
            var message = eventItem.CreateMessage(resultAnalysis);
            OutputDataFormat.OutputMessages.Add(message);

            //when this analysisitem is deleted, all referes are set to null
            message.AnalysisContext = resultAnalysis;

            // set fieldlisttype referes new and delete outdated references
            AddChannelReferenceForNewMessage(message, eventItem, oldMessages, messageNumber);

        }
        #endregion
    }
}
