namespace DomainObjects.PluginObjects
{
    using System.Xml.Schema;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;

    /// <summary>
    /// LocalOutputType class
    /// </summary>
    public class LocalOutputType : Output, ILocalOutputType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalOutputType"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="doc">The doc.</param>
        /// <param name="schema">The schema.</param>
        public LocalOutputType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Gets the name of the XSD type.
        /// </summary>
        /// <returns>The XSD type name.</returns>
        protected override string GetXsdTypeName()
        {
            // The XSD type name selects the schema definition this object is validated against and
            // whose parameters it exposes; it must match a complex type in the schema.
            return "localOutputType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>The element name.</returns>
        protected override string GetElementName()
        {
            // Serialized under the generic "outputinstance" element, so the element name alone
            // does not tell local output types apart; the XSD type does.
            return "outputinstance";
        }
    }
}
