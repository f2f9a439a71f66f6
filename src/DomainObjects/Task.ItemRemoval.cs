/*
 * Removes job items from the partial Task class (fieldbuses, channels, passthrough channels,
 * protocol index channels, inputs and image destinations) and then drops every output message
 * reference or field keyed to the removed item's ParamId. It also picks output channels for a
 * newly created message and hides or shows the first serial channel around HMS fieldbuses. The
 * fieldbus, channel, passthrough and protocol index removals all follow the same pattern. They
 * turn IsEnabledParamChangedNotification off and make the cascaded edits. Only if the collection
 * removal succeeded do they turn notifications back on and raise one InvokeAtomicChangeEvent.
 * Inputs and image destinations go through RunVoidAtomicMethod instead.
 */
namespace DomainObjects
{
    using BaseInterfaces;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using DomainObjects.Base;
    using DomainObjectsInterfaces.Interfaces;
    using DomainObjectsInterfaces.Interfaces.Job;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class Task : DomainObjectBase, ITaskType, ITaskBase
    {
        /// <summary>
        /// Gives a new message the same channels as the old message at the same index, when that
        /// old message had any. Otherwise it picks one channel by a fixed priority list. If no
        /// channel qualifies, the message is left with no channel reference.
        /// </summary>
        private void AddChannelReferenceForNewMessage(IOutputMessageType message, IResultCollectionEvent eventItem, SerializableObservableCollection<IOutputMessageType> oldMessages, int messageNumber)
        {
            ISubordinateChild firstOutputChannel = null;

            // The old copy is used only if it exists at messageNumber; for example, with two old
            // messages, messageNumber 2 falls through to the default choice below.
            if (oldMessages != null && oldMessages.Count > messageNumber && oldMessages[messageNumber].HasChannelReferences)
            {
                foreach (var outputChannelReference in oldMessages[messageNumber].OutputChannelReferences)
                {
                    // An old reference whose channel no longer exists maps to "tcpserverchannel"
                    // if present, else to the first channel of any kind.
                    firstOutputChannel = Channels.AllChannels.FirstOrDefault(s => s.ParamId == outputChannelReference.RefKey) 
                        ?? (Channels.AllChannels.Any(chnl => chnl.ItemName.Equals("tcpserverchannel")) ?
                           Channels.AllChannels.First(chnl => chnl.ItemName.Equals("tcpserverchannel")) : Channels.AllChannels.FirstOrDefault());

                    // This is null only when AllChannels is empty, in which case that reference is
                    // not carried over.
                    if (firstOutputChannel != null)
                    {
                        message.AddChannelReference(firstOutputChannel);
                    }
                }
            }
            else
            {
                // The priority order is TCP client, TCP server, HMS fieldbus, main serial, then
                // the first channel whose name contains "Usb"; the first match wins.
                if (Channels.AllChannels.Any(chnl => chnl.ItemName.Equals(TCP_CLIENT_CHANNEL_NAME)))
                {
                    firstOutputChannel = Channels.AllChannels.First(chnl => chnl.ItemName.Equals(TCP_CLIENT_CHANNEL_NAME));
                }
                else if (Channels.AllChannels.Any(chnl => chnl.ItemName.Equals("tcpserverchannel")))
                {
                    firstOutputChannel = Channels.AllChannels.First(chnl => chnl.ItemName.Equals("tcpserverchannel"));
                }
                else if (Channels.AllChannels.Any(chnl => chnl.ItemName.Equals("hmsfieldbuschannel")))
                {
                    firstOutputChannel = Channels.AllChannels.First(chnl => chnl.ItemName.Equals("hmsfieldbuschannel"));
                }
                else if (Channels.AllChannels.Any(chnl => chnl.ItemName.Equals(SERIAL_CHANNEL_MAIN)))
                {
                    firstOutputChannel = Channels.AllChannels.First(chnl => chnl.ItemName.Equals(SERIAL_CHANNEL_MAIN));
                }
                else if (Channels.AllChannels.Any(chnl => chnl.ItemName.Contains("Usb")))
                {
                    // Contains is a case-sensitive substring test, so any channel with "Usb" in
                    // its name qualifies.
                    firstOutputChannel = Channels.AllChannels.First(chnl => chnl.ItemName.Contains("Usb"));
                }

                if (firstOutputChannel != null)
                {
                    message.AddChannelReference(firstOutputChannel);

                    // A message sent on the main serial channel also gets the first "Usb" channel
                    // as a second reference, when one exists.
                    if (firstOutputChannel.ItemName.Equals(SERIAL_CHANNEL_MAIN))
                    {
                        if (Channels.AllChannels.Any(chnl => chnl.ItemName.Contains("Usb")))
                        {
                            message.AddChannelReference(Channels.AllChannels.First(chnl => chnl.ItemName.Contains("Usb")));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Notifications stay off for the whole cascade so that the edits below raise a single
        /// atomic change event at the end.
        /// </summary>
        private void RemoveFieldbus(IFieldbus fieldbus)
        {
            IsEnabledParamChangedNotification = false;

            // If the fieldbus was not in the collection, nothing below runs and no change event is
            // raised; only the flag is restored.
            if (Fieldbuses.RemoveFieldbus(fieldbus))
            {
                // Removing an HMS fieldbus resets the first serial channel's VisibilityState to
                // None and raises MainChannelChanged; this is skipped when there is no serial channel.
                if (fieldbus is IHmsFieldbusChannelType)
                {
                    var serialChannel = Channels.SerialChannels.FirstOrDefault();
                    if (serialChannel != null)
                    {
                        (serialChannel as DomainObjectBase).VisibilityState = Common.Enums.VisibilityState.Enabled;
                        if (_mainChannelChanged != null)
                        {
                            _mainChannelChanged(this, EventArgs.Empty);
                        }
                    }
                }

                // Only the first protocol index channel sourced from this fieldbus is removed. Its
                // removal also strips the matching protocol index fields from every message.
                if (ProtocolIndexChannels != null)
                {
                    if (ProtocolIndexChannels.Any(protocolIndex => protocolIndex.SourceChannelReference.RefKey == fieldbus.ParamId))
                    {
                        var protocolItem = ProtocolIndexChannels.First(protocolIndex => protocolIndex.SourceChannelReference.RefKey == fieldbus.ParamId);
                        RemoveProtocolIndexChannel(protocolItem);
                        // RemoveProtocolIndexChannel re-enables notifications and raises its own
                        // change event before this call runs.
                        RemoveProtocolIndexFields(fieldbus);
                    }
                }

                // Only one reference per message is removed; the first one whose RefKey equals the
                // fieldbus ParamId.
                foreach (var message in OutputDataFormat.OutputMessages)
                {
                    if (message.OutputChannelReferences.Any(s => s.RefKey == fieldbus.ParamId))
                    {
                        message.OutputChannelReferences.Remove(message.OutputChannelReferences.First(s => s.RefKey == fieldbus.ParamId));
                    }
                }

                IsEnabledParamChangedNotification = true;
                InvokeAtomicChangeEvent(false, false);
            }

            // This covers the path where the removal failed; on success the flag is already true.
            IsEnabledParamChangedNotification = true;
        }

        private void RemoveInput(IInputType inputType)
        {
            // Removing the input from the list and dropping its subscription happen inside one
            // atomic change.
            RunVoidAtomicMethod(() =>
            {
                Inputs.Remove(inputType);
                RemoveSubscription(inputType);
            });
        }

        private void RemoveImageDestination(IImagesDestinationType item)
        {
            RunVoidAtomicMethod(() =>
             {
                 ImagesDispatcher.ImagesDestination.Remove(item);
             });
        }

        private void RemoveChannel(IChannel channelType)
        {
            // This uses the same notification-off pattern as RemoveFieldbus, so all the reference
            // cleanup below counts as one change.
            IsEnabledParamChangedNotification = false;

            if (Channels.RemoveChannel(channelType))
            {
                foreach (var message in OutputDataFormat.OutputMessages)
                {
                    if (message.OutputChannelReferences.Any(s => s.RefKey == channelType.ParamId))
                    {
                        message.OutputChannelReferences.Remove(message.OutputChannelReferences.First(s => s.RefKey == channelType.ParamId));
                    }
                }

                if (ChannelsPassthrough != null)
                {
                    foreach (var channelsPassthrough in ChannelsPassthrough)
                    {
                        // A passthrough whose source was the removed channel gets a new source.
                        // The choice is "tcpserverchannel" from the passthrough input set, else
                        // the first input channel not already among its outputs, else the first
                        // input channel.
                        if (channelsPassthrough.SourceChannelReference.RefKey == channelType.ParamId)
                        {
                            ISubordinateChild firstInputChannel;

                            if (Channels.InputChannelsPassthroughSet.Any(chnl => chnl.ItemName == "tcpserverchannel"))
                            {
                                firstInputChannel = Channels.InputChannelsPassthroughSet.First(chnl => chnl.ItemName == "tcpserverchannel");
                            }
                            else if (Channels.InputChannelsPassthroughSet.Any(chnl => channelsPassthrough.OutputChannelReferences.All(outputChannel => outputChannel.RefKey != chnl.ParamId)))
                            {
                                firstInputChannel = Channels.InputChannelsPassthroughSet.First(chnl => channelsPassthrough.OutputChannelReferences.All(outputChannel => outputChannel.RefKey != chnl.ParamId));
                            }
                            else
                            {
                                firstInputChannel = Channels.InputChannelsPassthroughSet.FirstOrDefault();
                            }

                            // With an empty passthrough input set the source reference is left
                            // pointing at the removed channel.
                            if (firstInputChannel != null)
                            {
                                (channelsPassthrough as PluginObjects.PassthroughChannels.ChannelsPassThroughType).SetSourceChannelReference(firstInputChannel);
                            }
                        }

                        // This runs for every passthrough, not only re-sourced ones, so the
                        // removed channel also disappears from its references.
                        channelsPassthrough.RemoveChannelReference(channelType);
                    }
                }

                if (ProtocolIndexChannels != null)
                {
                    // As in RemoveFieldbus, only the first protocol index channel sourced from the
                    // removed channel is removed, followed by its fields.
                    if (ProtocolIndexChannels.Any(protocolIndex => protocolIndex.SourceChannelReference.RefKey == channelType.ParamId))
                    {
                        var protocolItem = ProtocolIndexChannels.First(protocolIndex => protocolIndex.SourceChannelReference.RefKey == channelType.ParamId);
                        RemoveProtocolIndexChannel(protocolItem);
                        RemoveProtocolIndexFields(channelType);
                    }
                }

                IsEnabledParamChangedNotification = true;
                InvokeAtomicChangeEvent(false, false);
            }

            IsEnabledParamChangedNotification = true;
        }

        private void RemoveChannelPassthrough(IChannelsPassThroughType channelPassthrough)
        {
            IsEnabledParamChangedNotification = false;

            // On success every message drops one reference to the passthrough, and the remaining
            // passthroughs are renumbered.
            if (ChannelsPassthrough.Remove(channelPassthrough))
            {
                foreach (var message in OutputDataFormat.OutputMessages)
                {
                    if (message.OutputChannelReferences.Any(s => s.RefKey == channelPassthrough.ParamId))
                    {
                        message.OutputChannelReferences.Remove(message.OutputChannelReferences.First(s => s.RefKey == channelPassthrough.ParamId));
                    }
                }

                IsEnabledParamChangedNotification = true;
                InvokeAtomicChangeEvent(false, false);

                // Renumbering runs after the change event. With more than one left, keys become
                // 1..n in list order, for example three remaining give 1, 2, 3. A single remaining
                // passthrough gets key 0.
                if (ChannelsPassthrough.Count > 1)
                {
                    var key = 0;
                    foreach (var channelPass in ChannelsPassthrough)
                    {
                        channelPass.Key = ++key;
                    }
                }
                else if (ChannelsPassthrough.Count == 1)
                {
                    ChannelsPassthrough.First().Key = 0;
                }
            }

            IsEnabledParamChangedNotification = true;
        }

        private void RemoveProtocolIndexChannel(IProtocolIndexType protocolIndex)
        {
            IsEnabledParamChangedNotification = false;

            // Fields are matched on the removed index's SourceChannelReference.RefKey, which is
            // the ParamId of the channel the index read from.
            if (ProtocolIndexChannels.Remove(protocolIndex))
            {
                foreach (var message in OutputDataFormat.OutputMessages)
                {
                    // Each pass removes one matching field and rescans, so the loop ends only when
                    // no matching field is left in the message.
                    while (message.MessageFields.Any(field => (field.FieldType.Item is IProtocolIndexFieldType) && (field.FieldType.Item as IProtocolIndexFieldType).ProtocolIndexReference.RefKey == protocolIndex.SourceChannelReference.RefKey))
                    {
                        message.MessageFields.Remove(message.MessageFields.First(field => (field.FieldType.Item is IProtocolIndexFieldType) && (field.FieldType.Item as IProtocolIndexFieldType).ProtocolIndexReference.RefKey == protocolIndex.SourceChannelReference.RefKey));
                    }
                }

                IsEnabledParamChangedNotification = true;
                InvokeAtomicChangeEvent(false, false);

                // This uses the same key scheme as the passthrough list: 1..n when more than one
                // remains, 0 for a lone survivor, and nothing when the list is empty.
                if (ProtocolIndexChannels.Count > 1)
                {
                    var key = 0;
                    foreach (var protocolIndexChannel in ProtocolIndexChannels)
                    {
                        protocolIndexChannel.Key = ++key;
                    }
                }
                else if (ProtocolIndexChannels.Count == 1)
                {
                    ProtocolIndexChannels.First().Key = 0;
                }
            }

            IsEnabledParamChangedNotification = true;
        }

        /// <summary>
        /// Removes from every output message the protocol index fields that still refer to a
        /// removed channel or fieldbus.
        /// </summary>
        private void RemoveProtocolIndexFields(object removedChannel)
        {
            // The argument must be a DomainObjectBase, since its ParamId is read through that
            // cast.
            var paramId = (removedChannel as DomainObjectBase).ParamId;
            foreach (var message in OutputDataFormat.OutputMessages)
            {
                // ToList takes a snapshot so fields can be removed from MessageFields while
                // iterating.
                var fields = message.MessageFields.Where(field => (field.FieldType.Item is IProtocolIndexFieldType) && (field.FieldType.Item as IProtocolIndexFieldType).ProtocolIndexReference.RefKey == paramId).ToList();
                foreach (var field in fields)
                {
                    message.MessageFields.Remove(field);
                }
            }
        }

        /// <summary>
        /// An HMS fieldbus takes over the main serial port, so while one is in the job (the one
        /// just added, or one read with the job) the first serial channel is hidden. RemoveFieldbus
        /// shows it again.
        /// </summary>
        private void PresetChannelsVisibility(IFieldbus addedFieldbus)
        {
            // The check is true when the added fieldbus is HMS or when any HMS fieldbus is already
            // listed, so a null argument still hides the serial channel for a job that has one.
            if (addedFieldbus is IHmsFieldbusChannelType || Fieldbuses.AllFieldbuses.OfType<IHmsFieldbusChannelType>().Any())
            {
                var serialChannel = Channels.SerialChannels.FirstOrDefault();
                // With no serial channel, nothing changes and no event is raised.
                if (serialChannel != null)
                {
                    (serialChannel as DomainObjectBase).VisibilityState = Common.Enums.VisibilityState.Not_visible;
                    // MainChannelChanged is raised only when a fieldbus was actually passed in,
                    // not on the null call.
                    if (addedFieldbus != null && _mainChannelChanged != null)
                    {
                        _mainChannelChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
    }
}
