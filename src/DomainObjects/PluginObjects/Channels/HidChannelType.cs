/*
 * Defines a channel type whose constructor passes its name, document and schema to ChannelBase
 * unchanged, and whose two overrides return fixed XSD type and element names.
 */
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects.Channels
{
    public class HidChannelType : ChannelBase, IHidChannelType
    {
        public HidChannelType(string name, Common.Helpers.IExtendedXmlDocument doc, System.Xml.Schema.XmlSchema schema)
            : base(name, doc, schema)
        {
        }


        protected override string GetXsdTypeName()
        {
            return "hidChannelType";
        }

        protected override string GetElementName()
        {
            return "hidchannel";
        }
    }
}
