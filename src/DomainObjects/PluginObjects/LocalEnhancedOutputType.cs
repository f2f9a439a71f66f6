namespace DomainObjects.PluginObjects
{
    using System.Xml.Schema;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;

    /// <summary>
    /// LocalEnhancedOutputType class
    /// </summary>
    public class LocalEnhancedOutputType : LocalOutputType, ILocalEnhancedOutputType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalEnhancedOutputType"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="doc">The doc.</param>
        /// <param name="schema">The schema.</param>
        public LocalEnhancedOutputType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Gets the name of the XSD type.
        /// </summary>
        /// <returns>The XSD type name.</returns>
        protected override string GetXsdTypeName()
        {
            // Overrides the base local output type so the enhanced schema definition and its
            // parameters are used instead.
            return "localEnhancedOutputType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>The element name.</returns>
        protected override string GetElementName()
        {
            // Same element name as the base local output type, so both serialize under
            // "outputinstance" and differ only by XSD type.
            return "outputinstance";
        }
    }
}
