using System.Runtime.Serialization;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects.ToolsOutputFormatConditions
{
    /// <summary>
    /// Output-format condition for the decoder tool; all XML handling comes from the base class,
    /// this type only supplies its schema type name and element name.
    /// </summary>
    [DataContract]
    public class OutputFormatConditionsVericodeDecoderType : DomainObjects.Base.DomainObjectBase, IOutputFormatConditionVericodeDecoderType
    {
        #region Constructors

        /// <summary>
        /// Lowercase element name used both as the default item name and as the XML element name,
        /// so changing it renames existing objects and alters the element written to the document.
        /// </summary>
        private const string ELEMENT_NAME = "outputformatconditionsvericodedecoder";

        ///<summary>
        /// Initializes an instance of the outputFormatConditionsVericodeDecoder class when the output condition is found in the specified xsd.
        ///</summary>
        ///<param name="name">A Name for the outputFormatConditionsVericodeDecoder to be created.</param>
        ///<param name="doc">An XmlDocument containing outputFormatConditionsVericodeDecoderType data as well as being the document the OutputFormatCondition instance will be created.</param>
        ///<param name="schema">XmlSchemaSet containing the outputFormatConditionsVericodeDecoderType type schema.</param>
        public OutputFormatConditionsVericodeDecoderType(string name, IExtendedXmlDocument doc, System.Xml.Schema.XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        ///<summary>
        /// Initializes an instance of the outputFormatConditionsVericodeDecoder with the default name.
        ///</summary>
        ///<param name="doc">An XmlDocument containing outputFormatConditionsVericodeDecoderType data as well as being the document the OutputFormatCondition instance will be created.</param>
        ///<param name="schema">XmlSchemaSet containing the outputFormatConditionsVericodeDecoderType type schema.</param>
        public OutputFormatConditionsVericodeDecoderType(IExtendedXmlDocument doc, System.Xml.Schema.XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        #endregion



        #region Public Methods

        ///<summary>
        /// Provides the name of the Xsd type for the specific object.
        ///</summary>
        protected override string GetXsdTypeName()
        {
            // Must match the type name in the schema exactly, including case, or the base class
            // cannot locate the type definition.
            return "outputFormatConditionsVericodeDecoderType";
        }

        ///<summary>
        /// Provides the element name for the specific object.
        ///</summary>
        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion
    }
}
