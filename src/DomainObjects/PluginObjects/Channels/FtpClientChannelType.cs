/*
 * Binds the ftpclientchannel element, XSD type ftpClientChannelType, to a channel object whose
 * only added member is the server address, a string parameter read from the shared parameter table
 * under "serveraddress".
 */
using System.Xml.Schema;
using Common.Interfaces.DomainObjects;
using Common.Helpers;
namespace DomainObjects.PluginObjects.Channels
{
    public class FtpClientChannelType : ChannelBase, IFtpClientChannelType
    {
        public FtpClientChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        public Param<string> ServerAddress
        {
            get { return _params["serveraddress"] as Param<string>; }
        }

        protected override string GetXsdTypeName()
        {
            return "ftpClientChannelType";
        }

        protected override string GetElementName()
        {
            return "ftpclientchannel";
        }
    }
}
