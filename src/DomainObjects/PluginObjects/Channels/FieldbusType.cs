/*
 * Groups several kinds of fieldbus channel lists, each stored in the base class's _params table,
 * and adds or removes channels within occurrence limits. Changes inside the lists present at
 * construction are relayed through one CollectionChanged event with this object as sender.
 * AddFieldbus checks MaxOccurs and duplicates per list, while RemoveFieldbus and
 * IsPossibleToRemove check MinOccurs. A successful add or remove raises a change for AllFieldbuses
 * so views of the combined list refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using BaseInterfaces;

namespace DomainObjects.PluginObjects.Channels
{
    public class FieldbusType : DomainObjectBase, IFieldbusType
    {
        public event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;

        /// <summary>
        /// Builds the fieldbus lists from the document and schema; changes of every list are
        /// forwarded through this object's CollectionChanged event.
        /// </summary>
        public FieldbusType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // Only lists in Values at this point are hooked; a list assigned later through a
            // property setter is not subscribed.
            foreach (var list in Values.OfType<INotifyCollectionChanged>())
            {
                list.CollectionChanged += RaiseCollectionChanged;
            }
        }

        public ISerializableObservableCollection<IEthernetIpChannelType> EthernetIpChannels
        {
            get { return _params["ethernetipchannel"] as SerializableObservableCollection<IEthernetIpChannelType>; }
            set { _params["ethernetipchannel"] = value; }
        }

        public ISerializableObservableCollection<IModbusServerChannelType> ModbusServerChannels
        {
            get { return _params["modbusserverchannel"] as SerializableObservableCollection<IModbusServerChannelType>; }
            set { _params["modbusserverchannel"] = value; }
        }

        public ISerializableObservableCollection<IModbusClientChannelType> ModbusClientChannels
        {
            get { return _params["modbusclientchannel"] as SerializableObservableCollection<IModbusClientChannelType>; }
            set { _params["modbusclientchannel"] = value; }
        }

        public ISerializableObservableCollection<IProfinetIOChannelType> ProfinetIOChannels
        {
            get { return _params["profinetiochannel"] as SerializableObservableCollection<IProfinetIOChannelType>; }
            set { _params["profinetiochannel"] = value; }
        }

        public ISerializableObservableCollection<IHmsFieldbusChannelType> HmsFieldbusChannels
        {
            get { return _params["hmsfieldbuschannel"] as SerializableObservableCollection<IHmsFieldbusChannelType>; }
            set { _params["hmsfieldbuschannel"] = value; }
        }

        private void RaiseCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Relays the list's own event arguments but with this object as sender; nothing is
            // raised when no handler is attached.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }

        /// <summary>
        /// Lazily joins four of the lists and leaves out ModbusServerChannels; Union drops repeated
        /// items, and the result is rebuilt on each enumeration.
        /// </summary>
        public IEnumerable<IFieldbus> AllFieldbuses => EthernetIpChannels.Cast<IFieldbus>().Union(ModbusClientChannels).Union(ProfinetIOChannels).Union(HmsFieldbusChannels);
        public string ItemName => "Fieldbuses";

        public void SetVisibilityState(VisibilityState visibilityState)
        {
            HardcodedVisibilityState = visibilityState;
        }

        /// <summary>
        /// Looks only in the first list of Values that holds the channel. It removes the channel
        /// only while that list has more items than the channel's MinOccurs: with MinOccurs 1 and
        /// one item, it returns false and keeps the item. A channel found in no list also gives
        /// false.
        /// </summary>
        public bool RemoveFieldbus(IFieldbus channelType)
        {
            foreach (var item in Values)
            {
                if (item is IList && (item as IList).Contains(channelType))
                {
                    if (channelType.MinOccurs < (item as IList).Count)
                    {
                        (item as IList).Remove(channelType);
                        RaisePropertyChanged("AllFieldbuses");
                        return true;
                    }

                    return false;
                }
            }

            return false;
        }

        public bool AddFieldbus(IFieldbus channelType)
        {
            var added = false;

            // Each kind is checked on its own, so an add needs room below the channel's MaxOccurs
            // and no copy already in that list: with MaxOccurs 2 and two items, nothing is added.
            // ModbusServerChannels is never filled here.
            if (channelType is IEthernetIpChannelType && channelType.MaxOccurs > EthernetIpChannels.Count && !EthernetIpChannels.Contains(channelType))
            {
                EthernetIpChannels.Add(channelType as IEthernetIpChannelType);
                added = true;
            }

            if (channelType is IModbusClientChannelType && channelType.MaxOccurs > ModbusClientChannels.Count && !ModbusClientChannels.Contains(channelType))
            {
                ModbusClientChannels.Add(channelType as IModbusClientChannelType);
                added = true;
            }

            if (channelType is IProfinetIOChannelType && channelType.MaxOccurs > ProfinetIOChannels.Count && !ProfinetIOChannels.Contains(channelType))
            {
                ProfinetIOChannels.Add(channelType as IProfinetIOChannelType);
                added = true;
            }

            if (channelType is IHmsFieldbusChannelType && channelType.MaxOccurs > HmsFieldbusChannels.Count && !HmsFieldbusChannels.Contains(channelType))
            {
                HmsFieldbusChannels.Add(channelType as IHmsFieldbusChannelType);
                added = true;
            }

            // The combined view is refreshed only when some list actually changed.
            if (added)
                RaisePropertyChanged("AllFieldbuses");

            return added;
        }

        protected override string GetXsdTypeName()
        {
            return "fieldbusType";
        }

        protected override string GetElementName()
        {
            return "fieldbus";
        }

        public bool IsPossibleToRemove(object selectedItem)
        {
            // Unlike RemoveFieldbus, the limit here is the MinOccurs of the collection that holds
            // the item, not of the item itself; an item in no list gives false.
            var list = Values.FirstOrDefault(s => s is IList && (s as IList).Contains(selectedItem));

            if (list != null && (list as Common.Helpers.ISerializableObservableCollection).MinOccurs < (list as IList).Count)
            {
                return true;
            }

            return false;
        }
    }
}
