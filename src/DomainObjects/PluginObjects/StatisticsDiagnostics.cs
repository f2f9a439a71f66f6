using DomainObjects.Base;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using System;
using System.Xml.Schema;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// class to represent statistics diagnostics in xml
    /// see dtd for further informations
    /// </summary>
    public class StatisticsDiagnostics : DomainObjectBase, IStatisticsDiagnosticsType
    {
        #region Constructor
        /// <summary>
        /// Default statistics diagnostics constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="doc"></param>
        /// <param name="schema"></param>
        public StatisticsDiagnostics(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {

        }

        #endregion


        public String ItemName
        {
            get
            {
                // The translation id stands in for a display name.
                return TranslationId;
            }
        }

        #region Methods

        /// <summary>
        /// gets the xsd type name for the derived object
        /// </summary>
        /// <returns>xsd type name</returns>
        protected override string GetXsdTypeName()
        {
            // This name must match the schema type used to check the element.
            return "statisticsDiagnosticsType";
        }


        /// <summary>
        /// gets the element xml name for the hundler
        /// </summary>
        /// <returns>element name in xml document</returns>
        protected override string GetElementName()
        {
            // This is the element name used when reading and writing the document.
            return "statisticsdiagnostics";
        }


        #endregion

    }
}
