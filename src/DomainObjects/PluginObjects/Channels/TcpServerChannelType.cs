/*
 * Channel type built entirely on ChannelBase; it adds only the schema type name and XML element
 * name it reports.
 */
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using System.Xml.Schema;

namespace DomainObjects.PluginObjects.Channels
{
    public class TcpServerChannelType : ChannelBase, ITcpServerChannelType
    {
        public TcpServerChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        protected override string GetXsdTypeName()
        {
            return "tcpServerChannelType";
        }

        protected override string GetElementName()
        {
            return "tcpserverchannel";
        }
    }
}
