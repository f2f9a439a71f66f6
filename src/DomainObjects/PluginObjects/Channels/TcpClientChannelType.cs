/*
 * Channel type that adds access to its server address parameter and names its schema type and XML
 * element.
 */
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using System.Xml.Schema;

namespace DomainObjects.PluginObjects.Channels
{
    public class TcpClientChannelType : ChannelBase, ITcpClientChannelType
    {
        public TcpClientChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Null when the "serveraddress" entry is not a Param&lt;string&gt;.
        /// </summary>
        public Param<string> ServerAddress => _params["serveraddress"] as Param<string>;

        protected override string GetXsdTypeName()
        {
            return "tcpClientChannelType";
        }

        protected override string GetElementName()
        {
            return "tcpclientchannel";
        }
    }
}
