namespace DomainObjects.PluginObjects
{
    using System.Xml;
    using System.Xml.Schema;
    using Base;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;

    /// <summary>
    /// The cluster array DO.
    /// </summary>
    public class ClusterArray : DomainObjectBase, IClusterArrayType
    {
        #region Constant and Static Fields

        /// <summary>
        /// Used by the short constructor and by GetElementName, so both always give the same
        /// element name.
        /// </summary>
        private const string ELEMENT_NAME = "clusterarray";

        #endregion

        #region Constructors

        /// <summary>
        ///  Initializes a new instance of the <see cref="ClusterArray"/> class.
        /// </summary>
        /// <param name="doc">
        /// The XmlDocument for further object creation.
        /// </param>
        /// <param name="schema">
        /// The schema.
        /// </param>
        public ClusterArray(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME, doc, schema)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClusterArray"/> class.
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
        public ClusterArray(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the cluster configurations.
        /// </summary>
        public ISerializableObservableCollection<INetworkDeviceType> ClusterConfigurations
        {
            get
            {
                // Null if the "slavedevice" entry is missing or holds another type.
                return _params["slavedevice"] as SerializableObservableCollection<INetworkDeviceType>;
            }
        }

        /// <summary>
        /// Gets or sets the cluster master configuration.
        /// </summary>
        public INetworkDeviceType ClusterMasterConfiguration
        {
            get
            {
                return _params["masterdevice"] as INetworkDeviceType;
            }

            set
            {
                // Replaces the parameter entry itself; no unsubscribe or change event is raised
                // here.
                _params["masterdevice"] = value;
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
            // Must match the schema type name for this element.
            return "clusterArrayType";
        }

        /// <summary>
        /// Gets the name of the XML element.
        /// </summary>
        /// <returns>The name of the XML element.</returns>
        protected override string GetElementName()
        {
            // Also the key under which Cluster stores this array in its parameters.
            return ELEMENT_NAME;
        }
        #endregion
    }
}
