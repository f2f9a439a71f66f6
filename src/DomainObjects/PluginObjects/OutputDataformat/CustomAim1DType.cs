namespace DomainObjects.PluginObjects.OutputDataformat
{
    using System.Xml.Schema;
    using Base;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;

    /// <summary>
    /// The class <c>CustomAim1DType</c>.
    /// </summary>
    public class CustomAim1DType : DomainObjectBase, ICustomAim1DType
    {
        /// <summary>
        /// The element name
        /// </summary>
        private new const string ELEMENT_NAME = "customaim_1D";

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomAim1DType"/> class.
        /// </summary>
        /// <param name="name">The name of the Domain Object.</param>
        /// <param name="doc">The owner document DOM-object where the parameter is.</param>
        /// <param name="schema">The XML schema of the xml document with which the parameter is.</param>
        public CustomAim1DType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomAim1DType"/> class.
        /// </summary>
        /// <param name="doc">The owner document DOM-object where the parameter is.</param>
        /// <param name="schema">The XML schema of the xml document with which the parameter is.</param>
        public CustomAim1DType(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        {
        }

        /// <summary>
        /// Gets or sets the symbology.
        /// </summary>
        /// <value>The symbology.</value>
        public int Symbology
        {
            get
            {
                // Throws if the schema type has no "symbology" parameter or it is not an integer
                // parameter.
                return ((IParam<int>)_params["symbology"]).Value;
            }

            set
            {
                (_params["symbology"] as IParam<int>).Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the CustomAim.
        /// </summary>
        /// <value>The CustomAim value.</value>
        public string CustomAim
        {
            get
            {
               // Key must match the parameter name in the schema type; a renamed schema element
               // breaks this lookup.
               return ((IParam<string>)_params["customaim"]).Value;
            }

            set
            {
                (_params["customaim"] as IParam<string>).Value = value;
            }
        }

        /// <summary>
        /// Gets the custom aim max length.
        /// </summary>
        /// <value>The custom aim max length.</value>
        public int CustomAimMaxLength
        {
            get
            {
                // The string length limit comes from the parameter's schema maximum, truncated to
                // int.
                return (int)(_params["customaim"] as IParam<string>).MaxValue;
            }
        }

        /// <summary>
        /// Gets the name of the XSD type.
        /// </summary>
        /// <returns>The XSD type name.</returns>
        protected override string GetXsdTypeName()
        {
            // Must match the 1D identifier complex type in the schema, or the parameters read
            // above will not exist.
            return "customAim1DType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>The element name.</returns>
        protected override string GetElementName()
        {
            // Matches the "customaim_1D" key the identifiers object uses to find these entries.
            return ELEMENT_NAME;
        }
    }
}
