namespace DomainObjects.PluginObjects.Channels
{
    using System.Xml;
    using System.Xml.Schema;
    using BaseInterfaces.Enums;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using DomainObjects.Base;
    /// <summary>
    /// The UDP client channel domain object.
    /// </summary>
    public class UdpClientChannelType : ChannelBase, IUdpClientChannelType
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UdpClientChannelType"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="doc">
        /// The XmlDocument for further object creation.
        /// </param>
        /// <param name="schema">
        /// The schema.
        /// </param>
        public UdpClientChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the server address.
        /// </summary>
        public Param<string> ServerAddress
        {
            get
            {
                // Looked up by key on each read, so a replaced parameter object is picked up; the
                // result is null if the entry is not a string parameter.
                return _params["serveraddress"] as Param<string>;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the name of the XSD type.
        /// </summary>
        /// <returns>The name of the XSD type</returns>
        protected override string GetXsdTypeName()
        {
            // Must match the complex type name in the schema, or lookups and validation for this
            // element fail.
            return "udpClientChannelType";
        }

        /// <summary>
        /// Gets the name of the XML element.
        /// </summary>
        /// <returns>The name of the XML element.</returns>
        protected override string GetElementName()
        {
            // Element name written to and matched in the XML; changing it breaks loading of saved
            // files.
            return "udpclientchannel";
        }
        #endregion
    }
}
