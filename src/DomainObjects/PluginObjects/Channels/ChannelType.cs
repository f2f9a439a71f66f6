namespace DomainObjects.PluginObjects.Channels
{

    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using Common.Interfaces.Job.Base;

    using DomainObjects.Base;
    
    using Localization;

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;

    /// <summary>
    /// This class implements a channel type object which can be used inside the datalogger device for specifying all available channels.
    /// It is a special Key Value Store and implements IChannelType.
    /// </summary>
    public class ChannelType : DomainObjectBase, IChannelType, IParamChangedNotificatorObject, ITreeItem
    {
        #region Fields
        private List<int> _registeredPorts;
        private IEnumerable<ISubordinateChild> _inputChannelsPassthroughSet;
        private IEnumerable<ISubordinateChild> _dataformatChannelsSet; 
        #endregion

        #region Constructors
        public ChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // Forwards changes from every channel collection through this object's single
            // CollectionChanged event, with this object as sender.
            this.UdpClientChannels.CollectionChanged += this.RaiseCollectionChanged;
            this.TcpClientChannels.CollectionChanged += this.RaiseCollectionChanged;
            this.TcpServerChannels.CollectionChanged += this.RaiseCollectionChanged;
            this.SerialChannels.CollectionChanged += this.RaiseCollectionChanged;
            this.FtpClientChannels.CollectionChanged += this.RaiseCollectionChanged;

            // The IdNet and HID collections are optional in the document, so they are subscribed
            // only when present.
            if (this.IdNetChannels != null)
                this.IdNetChannels.CollectionChanged += this.RaiseCollectionChanged;


            if (this.HidChannels != null)
                this.HidChannels.CollectionChanged += this.RaiseCollectionChanged;


            // The registry starts empty and is filled by PostParse and AddChannel.
            this._registeredPorts = new List<int>();

            // Both sets start as the same lazy query over all channels. They re-evaluate on each
            // enumeration until a setter replaces them.
            this._inputChannelsPassthroughSet = this.AllChannels;
            this._dataformatChannelsSet = this.AllChannels;
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when one of the channel collections changes.
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;
        #endregion

        #region Properties

        #region General
        /// <summary>
        /// Gets or sets the udp client channels.
        /// </summary>
        public ISerializableObservableCollection<IUdpClientChannelType> UdpClientChannels
        {
            // The cast yields null if the stored value is not this concrete collection type.
            get { return this._params["udpclientchannel"] as SerializableObservableCollection<IUdpClientChannelType>; }
            set { this._params["udpclientchannel"] = value; }
        }

        /// <summary>
        /// Gets or sets the tcp client channels.
        /// </summary>
        public ISerializableObservableCollection<ITcpClientChannelType> TcpClientChannels
        {
            get { return this._params["tcpclientchannel"] as SerializableObservableCollection<ITcpClientChannelType>; }
            set { this._params["tcpclientchannel"] = value; }
        }

        /// <summary>
        /// Gets or sets the tcp server channels.
        /// </summary>
        public ISerializableObservableCollection<ITcpServerChannelType> TcpServerChannels
        {
            get { return this._params["tcpserverchannel"] as SerializableObservableCollection<ITcpServerChannelType>; }
            set { this._params["tcpserverchannel"] = value; }
        }

        /// <summary>
        /// Gets or sets the serial channels.
        /// </summary>
        public ISerializableObservableCollection<ISerialChannelType> SerialChannels
        {
            get { return this._params["serialchannel"] as SerializableObservableCollection<ISerialChannelType>; }
            set { this._params["serialchannel"] = value; }
        }

        /// <summary>
        /// Gets or sets the FTP Client channels.
        /// </summary>
        public ISerializableObservableCollection<IFtpClientChannelType> FtpClientChannels
        {
            get { return this._params["ftpclientchannel"] as SerializableObservableCollection<IFtpClientChannelType>; }
            set { this._params["ftpclientchannel"] = value; }
        }

        /// <summary>
        /// Gets or sets the idnet channels.
        /// </summary>
        public ISerializableObservableCollection<IIdNetChannelType> IdNetChannels
        {
            get
            {
                // Returns null instead of throwing when the document has no entry for this key;
                // callers must check for null.
                if (this._params.ContainsKey("idnetchannel"))
                    return this._params["idnetchannel"] as SerializableObservableCollection<IIdNetChannelType>;
                else
                    return null;
            }

            set { this._params["idnetchannel"] = value; }
        }

        /// <summary>
        /// Gets or sets the hid channels.
        /// </summary>
        public ISerializableObservableCollection<IHidChannelType> HidChannels
        {
            get
            {
                if (this._params.ContainsKey("hidchannel"))
                    return this._params["hidchannel"] as SerializableObservableCollection<IHidChannelType>;
                else
                    return null;
            }

            set { this._params["hidchannel"] = value; }
        }

        /// <summary>
        /// Gets or sets the last added channel which is used for notification reasons.
        /// </summary>
        public IChannel LastAddedChannel
        {
            get;
            set;
        }
        #endregion

        #region IsIEnumerable
        private void RaiseCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.CollectionChanged != null)
                this.CollectionChanged(this, e);
        }

        /// <summary>
        /// Gets a full set of all channels.
        /// </summary>
        public IEnumerable<ISubordinateChild> AllChannels
        {
            get
            {
                // Built from LINQ Union, so duplicates are removed and the result is re-evaluated
                // on every enumeration. Callers see current collection contents, not a snapshot.
                var result = this.UdpClientChannels.Cast<ISubordinateChild>()
                                .Union(this.TcpClientChannels)
                                .Union(this.TcpServerChannels)
                                .Union(this.SerialChannels)
                                .Union(this.FtpClientChannels);

                if (this.IdNetChannels != null)
                    result = result.Union(this.IdNetChannels);

                if (this.HidChannels != null)
                    result = result.Union(this.HidChannels);

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the set to get all channels which are possible to configure via dataformat.
        /// </summary>
        public IEnumerable<ISubordinateChild> DataformatChannelsSet
        {
            get { return this._dataformatChannelsSet; }
            // Raises a notification only when a different instance is assigned. Changes inside the
            // same enumerable are not reported here.
            set { if (this._dataformatChannelsSet != value) { this._dataformatChannelsSet = value; this.RaisePropertyChanged("DataformatChannelsSet"); } }
        }

        /// <summary>
        /// Gets a full set of all channels which are possible to configure via reading phase.
        /// </summary>
        public IEnumerable<ISubordinateChild> ReadingPhaseChannelsSet
        {
            get
            {
                var result = this.UdpClientChannels.Cast<ISubordinateChild>()
                                .Union(this.TcpClientChannels)
                                .Union(this.TcpServerChannels)
                                .Union(this.SerialChannels)
                                .Union(this.InputChannelsProtocolIndexSet);

                return result;
            }
        }

        /// <summary>
        /// Gets a full set of all channels which are possible to configure in an output setup.
        /// </summary>
        public IEnumerable<ISubordinateChild> OutputSetupChannelsSet
        {
            get
            {
                var result = this.UdpClientChannels.Cast<ISubordinateChild>()
                                .Union(this.TcpClientChannels)
                                .Union(this.TcpServerChannels)
                                .Union(this.SerialChannels);

                return result;
            }
        }

        /// <summary>
        /// Gets a full set of all channels which are possible to configure in an image saving pojo.
        /// </summary>
        public IEnumerable<ISubordinateChild> ImageSavingChannelsSet
        {
            get
            {
                var result = this.UdpClientChannels.Cast<ISubordinateChild>()
                                .Union(this.TcpClientChannels)
                                .Union(this.TcpServerChannels)
                                .Union(this.FtpClientChannels);

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the set of channels for input channel passthrough directive with error handling.
        /// </summary>
        public IEnumerable<ISubordinateChild> InputChannelsPassthroughSet
        {
            get
            {
                return this._inputChannelsPassthroughSet;
            }

            set
            {
                if (this._inputChannelsPassthroughSet != value)
                {
                    this._inputChannelsPassthroughSet = value;
                    this.RaisePropertyChanged("InputChannelsPassthroughSet");
                }
            }
        }

        /// <summary>
        /// Gets a full set of all channels which are possible for the input channel protocol directive.
        /// </summary>
        public IEnumerable<ISubordinateChild> InputChannelsProtocolIndexSet
        {
            get
            {
                var result = this.UdpClientChannels.Cast<ISubordinateChild>()
                               .Union(this.TcpClientChannels)
                               .Union(this.TcpServerChannels)
                               .Union(this.FtpClientChannels)
                               .Union(this.SerialChannels);

                return result;
            }
        }
        #endregion

        #region Misc
        /// <summary>
        /// Gets the name of the item. This name is used within the navigation tree.
        /// </summary>
        public string ItemName
        {
            get
            {
                return "Channels";
            }
        }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// This method is used to remove a channel.
        /// </summary>
        /// <param name="channelType">the channel to remove</param>
        /// <returns>indicates whether the channel could be removed</returns>
        public bool RemoveChannel(IChannel channelType)
        {
            // Looks for the collection that holds the channel among all stored values, and only
            // list values count. The first list found containing it decides the result.
            foreach (var item in this.Values)
            {
                if (item is IList && (item as IList).Contains(channelType))
                {
                    // Removal keeps at least MinOccurs channels of this kind. With MinOccurs 1 and
                    // one channel present, it returns false and nothing changes.
                    if (channelType.MinOccurs < (item as IList).Count)
                    {
                        // The port is released before the channel leaves the list, and the handler
                        // is detached so later edits to a removed channel don't touch the
                        // registry.
                        if (channelType.ContainsKey("localport"))
                        {
                            int f = (((channelType as ChannelBase)["localport"] as IParam<int>).Value);

                            // Removes every registry copy of the port, not just the first.
                            while (this._registeredPorts.Contains(f))
                                this._registeredPorts.Remove(f);

                            ((channelType as ChannelBase)["localport"] as Param<int>).ValueChanged -= this.LocalportValueChanged;
                        }

                        (item as IList).Remove(channelType);

                        // Lets bindings on AllChannels refresh. The set itself is a new query each
                        // time it is read.
                        this.RaisePropertyChanged("AllChannels");

                        return true;
                    }
                    else
                        return false;
                }
            }

            // Returns false for a channel that no collection holds.
            return false;
        }

        /// <summary>
        /// This method is used for adding channels.
        /// </summary>
        /// <param name="channelType">the channel to add</param>
        /// <returns>indicates wheter the channel could be added</returns>
        public bool AddChannel(IChannel channelType)
        {
            bool success = false;

            #region IP Channels
            // Each type check adds the channel only while the collection is below MaxOccurs and
            // doesn't already hold this instance. A channel that matches no branch, or is full or
            // a duplicate, yields false.
            if (channelType is IUdpClientChannelType && (channelType.MaxOccurs > this.UdpClientChannels.Count && !this.UdpClientChannels.Contains(channelType)))
            {
                this.UdpClientChannels.Add((IUdpClientChannelType)channelType);
                success = true;
            }

            // This collection and the HID one below are null when the document has no such entry.
            // A channel of either type is then refused.
            if (channelType is IIdNetChannelType && this.IdNetChannels != null && (channelType.MaxOccurs > this.IdNetChannels.Count && !this.IdNetChannels.Contains(channelType)))
            {
                this.IdNetChannels.Add((IIdNetChannelType)channelType);
                success = true;
            }

            if (channelType is IHidChannelType && this.HidChannels != null && (channelType.MaxOccurs > this.HidChannels.Count && !this.HidChannels.Contains(channelType)))
            {
                this.HidChannels.Add((IHidChannelType)channelType);
                success = true;
            }

            if (channelType is ITcpClientChannelType && (channelType.MaxOccurs > this.TcpClientChannels.Count && !this.TcpClientChannels.Contains(channelType)))
            {
                this.TcpClientChannels.Add((ITcpClientChannelType)channelType);
                success = true;
            }

            if (channelType is ITcpServerChannelType && (channelType.MaxOccurs > this.TcpServerChannels.Count && !this.TcpServerChannels.Contains(channelType)))
            {
                this.TcpServerChannels.Add((ITcpServerChannelType)channelType);
                success = true;
            }

            if (channelType is ISerialChannelType && (channelType.MaxOccurs > this.SerialChannels.Count && !this.SerialChannels.Contains(channelType)))
            {
                this.SerialChannels.Add((ISerialChannelType)channelType);
                success = true;
            }
            #endregion

            #region Other Channels
            if (channelType is IFtpClientChannelType && (channelType.MaxOccurs > this.FtpClientChannels.Count && !this.FtpClientChannels.Contains(channelType)))
            {
                this.FtpClientChannels.Add((IFtpClientChannelType)channelType);
                success = true;
            }
            #endregion

            // Ports are registered only after the channel is actually in a collection. A refused
            // add leaves the registry untouched.
            if (success)
            {
                if (channelType.ContainsKey("localport"))
                {
                    int port;
                    // A requested port that is already in use is moved to the nearest free port
                    // above the parameter's default value, not above the requested value.
                    if (this._registeredPorts.Contains((((channelType as ChannelBase)["localport"] as IParam<int>).Value)))
                    {
                        port = getFreePort(((channelType as ChannelBase)["localport"] as Param<int>).DefaultValueInt, ((channelType as ChannelBase)["localport"] as Param<int>).MinValue);
                        (((channelType as ChannelBase)["localport"] as IParam<int>).Value) = port;
                        (channelType as ChannelBase).LocalPortOldValue = port;
                    }
                    else
                        port = (((channelType as ChannelBase)["localport"] as IParam<int>).Value);

                    // Every channel that has a local port gets exactly one registry entry and a
                    // ValueChanged subscription. RemoveChannel undoes both, so these two methods
                    // must stay paired.
                    this._registeredPorts.Add(port);
                    (channelType as ChannelBase).LocalPortOldValue = port;

                    ((channelType as ChannelBase)["localport"] as Param<int>).ValueChanged += this.LocalportValueChanged;
                }

                this.RaisePropertyChanged("AllChannels");
            }

            return success;
        }

        /// <summary>
        /// Finds the nearest unregistered port starting at defaultValueInt. It counts down only
        /// when oldValue is above the start, otherwise it counts up. For example, with start 5000,
        /// old 5005 and 5000 and 4999 taken, it returns 4998. No upper bound is checked.
        /// </summary>
        private int getFreePort(int defaultValueInt, double minValue, int? oldValue = null)
        {
            int port = defaultValueInt;
            bool isBefore = (oldValue != null && ((int)oldValue) > defaultValueInt);

            while (this._registeredPorts.Contains(port))
            {
                if (isBefore)
                    port--;
                else
                    port++;
            }

            // When a downward walk falls below minValue, the search restarts from the same start
            // without oldValue, so it counts upward instead. An upward walk from a start at or
            // above minValue can't trigger this again.
            if (port < minValue)
                return getFreePort(defaultValueInt, minValue, null);

            return port;
        }

        /// <summary>
        /// This method is used for showing a delete button in gui-tree.
        /// </summary>
        /// <param name="selectedItem">the item</param>
        /// <returns>A value indicating whether it is possible to remove the channel.</returns>
        public bool IsPossibleToRemove(object selectedItem)
        {
            // Applies the same MinOccurs rule as RemoveChannel, but reads it from the collection
            // rather than the channel. An item not found in any collection returns false.
            object selector = this.Values.FirstOrDefault(s => s is IList && (s as IList).Contains(selectedItem));

            if (selector is ISerializableObservableCollection && (selector as ISerializableObservableCollection).MinOccurs < (selector as IList).Count)
                return true;

            return false;
        }

        /// <summary>
        /// Rebuilds the port registry from the parsed document. Ports are taken as read, with no
        /// duplicate check; uniqueness is enforced only on later adds and edits.
        /// </summary>
        protected override void PostParse()
        {
            foreach (var element in this.AllChannels)
            {
                if ((element as ChannelBase).ContainsKey("localport"))
                {
                    this._registeredPorts.Add(((element as ChannelBase)["localport"] as IParam<int>).Value);
                    (element as ChannelBase).LocalPortOldValue = ((element as ChannelBase)["localport"] as IParam<int>).Value;

                    ((element as ChannelBase)["localport"] as Param<int>).ValueChanged += this.LocalportValueChanged;
                }
            }
        }

        /// <summary>
        /// Keeps a channel's local port unique after a user edit. Setting Value again inside this
        /// handler re-enters it; the re-entry returns early because the new value already equals
        /// LocalPortOldValue.
        /// </summary>
        private void LocalportValueChanged(object sender, EventArgs e)
        {
            // The event sender is the port parameter's XML element; its parent node is the owning
            // channel. A sender that is not an element, or a parent that is not a ChannelBase,
            // ends the handler.
            ChannelBase elem = (sender as XmlElement).SelectSingleNode("..") as ChannelBase;
            if (elem == null || (elem["localport"] as Param<int>).Value == elem.LocalPortOldValue)
                return;

            // The search starts at the edited value and walks away from the old one. Moving from
            // 5000 to 5001 when 5001 is taken tries 5002 next, and moving from 5001 down to 5000
            // tries 4999. The channel's own old port is still registered here, so a search can
            // never land back on it.
            int port = getFreePort((elem["localport"] as Param<int>).Value, (elem["localport"] as Param<int>).MinValue, elem.LocalPortOldValue);

            // The old port is released only after the search, for the reason above. The loop
            // removes every copy because List.Remove drops just the first match.
            while (this._registeredPorts.Contains(elem.LocalPortOldValue))
                this._registeredPorts.Remove(elem.LocalPortOldValue);

            (elem["localport"] as Param<int>).Value = port;

            // Registering and storing the old value last puts both in step with the new port
            // before any later edit.
            this._registeredPorts.Add(port);
            elem.LocalPortOldValue = port;
        }

        protected override string GetXsdTypeName()
        {
            return "channelType";
        }

        protected override string GetElementName()
        {
            return "channels";
        }
        #endregion
    }
}
