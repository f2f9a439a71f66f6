/*
 * Binds the code filter object to the codeFilterType schema type and the codeFilter XML element;
 * it declares nothing beyond its constructor and these two name overrides, so all other behavior
 * comes from DomainObjectBase.
 */
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ResultAnalys {
    public class CodeFilter : DomainObjectBase, ICodeFilterType {
        #region ICodeFilterType Members

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeFilter"/> class.
        /// </summary>
        public CodeFilter(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema) {
        }

      #region DomainObjectBase override




        protected override string GetXsdTypeName() {
            return "codeFilterType";
        }

        protected override string GetElementName() {
            return "codeFilter";
        }

        #endregion

        #endregion
    }
}
