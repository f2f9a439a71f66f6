using System;
using System.Runtime.Serialization;
using System.Windows.Input;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ToolSuccessConditions
{
    /// <summary>
    /// Class for Tool
    /// </summary>
    [DataContract]
    public class SuccessConditionsFilter : DomainObjectBase, ISuccessConditionsFilterType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SuccessConditionsFilter" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="doc">The xmlDoc.</param>
        /// <param name="schema">The schema.</param>
        public SuccessConditionsFilter(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Gets the add command.
        /// </summary>
        public ICommand AddCommand { get; private set; }

        /// <summary>
        /// Defines the image processing tool image.
        /// </summary>
        public void DefineImageProcessingToolImage()
        {
        }

        /// <summary>
        /// Returns xsd type name
        /// </summary>
        /// <returns>xsd type name</returns>
        protected override string GetXsdTypeName()
        {
            // This name and the element name below tie the class to its schema type; changing
            // either breaks reading and writing.
            return "successConditionsFilterType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns />
        protected override string GetElementName()
        {
            // Yields "successconditionsfilter"; renaming the class changes the serialized element
            // name.
            return typeof(SuccessConditionsFilter).Name.ToLower();
        }
    }
}
