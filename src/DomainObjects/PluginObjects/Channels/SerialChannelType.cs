/*
 * Exposes a channel's physical id and baud rate from the base _params table and uses the physical
 * id as its display name.
 */
using System.Linq;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.Channels
{
    public class SerialChannelType : ChannelBase, ISerialChannelType
    {
        public SerialChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        public string ItemName => GetInstensName();

        /// <summary>
        /// Has a side effect: when an "interfacetype" entry exists and the physical id is
        /// "Serialchannel_Aux", that parameter is forced to Disabled each time ItemName is read.
        /// </summary>
        private string GetInstensName()
        {
            if (_params.Keys.Contains("interfacetype") &&
                (_params["physicalid"] as IParam<string>).Value == "Serialchannel_Aux")
                (_params["interfacetype"] as Param).HardcodedVisibilityState = Common.Enums.VisibilityState.Disabled;

            return (_params["physicalid"] as IParam<string>).Value;
        }

        public string PhysicalId
        {
            get { return (_params["physicalid"] as IParam<string>).Value; }
            set { (_params["physicalid"] as IParam<string>).Value = value; }
        }

        public IParam<int> BaudRate
        {
            // Returns null when no "baudrate" entry exists, so callers must check.
            get { return !_params.ContainsKey("baudrate") ? null : _params["baudrate"] as IParam<int>; }
        }

        protected override string GetXsdTypeName()
        {
            return "serialChannelType";
        }

        protected override string GetElementName()
        {
            return "serialchannel";
        }
    }
}
