/*
 * Base class for channel domain objects. Setting Key writes the XML "channelname" parameter as
 * TranslationId followed by the key, then raises a change notification for Key.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.Channels
{
    public abstract class ChannelBase : DomainObjectBase
    {
        private int _key;
        protected ChannelBase(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {

        }

        public int LocalPortOldValue { get; set; }
        public int Key
        {
            get { return _key; }
            // The XML name is updated before the notification, so listeners already see the new
            // name. For example, TranslationId "Channel" with Key 2 gives "Channel2".
            set
            {
                _key = value;
                SetXmlName();
                RaisePropertyChanged("Key");
            }
        }
        public string ItemName
        {
            get { return TranslationId; }
        }

        private void SetXmlName()
        {
            (_params["channelname"] as Param<string>).Value = TranslationId + Key;
        }
    }

  
}
