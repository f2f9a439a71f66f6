using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// Only names the element and schema type; all content comes from the base class.
    /// </summary>
    public class WebsentinelClient : DomainObjectBase, IWebsentinelClientType
    {
        #region Consts

        private const string ELEMENT_NAME = "websentinelclient";
        #endregion


        #region Constructor

        /// <summary>
        /// Constructor of <see cref="DomainObjectBase" />
        /// </summary>
        /// <param name="name"> Name of the child element in the document </param>
        /// <param name="doc"> Document that contains the node </param>
        /// <param name="schema"> Schema that describes the node </param>
        public WebsentinelClient(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Passes the same literal as ELEMENT_NAME, so both need to change together.
        /// </summary>
        public WebsentinelClient(IExtendedXmlDocument doc, XmlSchema schema)
            : base("websentinelclient", doc, schema)
        {
        }
        #endregion // Constructor


        #region Override region

        protected override string GetXsdTypeName()
        {
            return "websentinelClientType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
        #endregion // Override region
    }
}
