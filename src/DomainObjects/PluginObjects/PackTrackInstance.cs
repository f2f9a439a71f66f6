using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// Represents the implementation of the xsd element <see cref="packTrackType" />.
    /// </summary>
    public class PackTrackInstance : DomainObjectBase, IPackTrackType
    {
        #region Private members

        #region Attribute validation

        #region LeafAcquisitionAtModuleEntry default values

        #endregion LeafAcquisitionAtModuleEntry default values
        #endregion

        #region Child node validation

        #region Child group sequence

        #endregion Child group sequence

        #region Child group choice

        #endregion 

        #endregion

        /// <summary>
        /// Tag under which this object is written when it is created without an explicit name.
        /// </summary>
        private const string ELEMENT_NAME = "packtrack";
        #endregion // Private members

        #region Constructor

        /// <summary>
        /// Constructor of <see cref="DomainObjectBase" />
        /// </summary>
        /// <param name="name"> Name of the child element in the document </param>
        /// <param name="doc"> Document that contains the node </param>
        /// <param name="schema"> Schema that describes the node </param>
        public PackTrackInstance(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Uses the fixed element name, so a caller only supplies the document and schema.
        /// </summary>
        public PackTrackInstance(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        {
        }
        #endregion // Constructor

        #region Properties

        #region Getter/Setter Attribute

        #endregion

        #region Getter/Setter Child Elements

        #endregion

        #endregion // Properties

        #region Override region

        protected override string GetXsdTypeName()
        {
            // Must match the type name in the XSD, because the base class presumably resolves the
            // schema type by this name.
            return "packTrackType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion // Override region

        #region Methods

        #endregion // Methods

        #region Events

        #endregion // Events
    }
}
