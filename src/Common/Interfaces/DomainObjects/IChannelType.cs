/*
 * Channels of a task grouped by kind, each kind in its own serializable observable collection,
 * plus views typed as ISubordinateChild for the editors that pick a channel, two of them settable.
 * Channels are added and removed one at a time through IChannel, each call reporting its outcome
 * as a bool, and CollectionChanged carries NotifyCollectionChangedEventArgs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Channels of a task, with the subsets each editor shows.
    /// </summary>
    public interface IChannelType
    {
        IEnumerable<ISubordinateChild> AllChannels { get; }
        IEnumerable<ISubordinateChild> DataformatChannelsSet { get; set; }
        ISerializableObservableCollection<IFtpClientChannelType> FtpClientChannels { get; }
        ISerializableObservableCollection<IHidChannelType> HidChannels { get; }
        ISerializableObservableCollection<IIdNetChannelType> IdNetChannels { get; }
        IEnumerable<ISubordinateChild> ImageSavingChannelsSet { get; }
        IEnumerable<ISubordinateChild> InputChannelsPassthroughSet { get; set; }
        IEnumerable<ISubordinateChild> InputChannelsProtocolIndexSet { get; }
        IEnumerable<ISubordinateChild> OutputSetupChannelsSet { get; }
        IEnumerable<ISubordinateChild> ReadingPhaseChannelsSet { get; }
        ISerializableObservableCollection<ISerialChannelType> SerialChannels { get; }
        ISerializableObservableCollection<ITcpClientChannelType> TcpClientChannels { get; }
        ISerializableObservableCollection<ITcpServerChannelType> TcpServerChannels { get; }
        ISerializableObservableCollection<IUdpClientChannelType> UdpClientChannels { get; }
        event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;
        bool AddChannel(IChannel channelType);
        /// <summary>
        /// Takes the selected item as a plain object, so a caller can pass whatever editor row is
        /// selected before asking for removal.
        /// </summary>
        bool IsPossibleToRemove(object selectedItem);
        bool RemoveChannel(IChannel channelType);
    }
}
