/*
 * Declares a schema-backed domain object that adds nothing beyond its two constructors and the XSD
 * type and element names it reports to DomainObjectBase.
 */
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Common.Helpers;
using DomainObjects.Base;
using System.Xml.Schema;

namespace DomainObjects.PluginObjects
{
    public class AttTreeItemSelection : DomainObjectBase, IAttTreeItemSelectionType
    {
        const string ELEMENT_NAME = "attTreeItemSelection";

        public AttTreeItemSelection(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        { }

        public AttTreeItemSelection(IExtendedXmlDocument doc, XmlSchema schema)
            : base(ELEMENT_NAME, doc, schema)
        { }

        #region XmlSchema ids
        /// <summary>
        /// The element name is camel-cased here, whereas AttTreeItem uses the lowercase
        /// "atttreeitem".
        /// </summary>
        protected override string GetXsdTypeName() { return "attTreeItemSelectionType"; }
        protected override string GetElementName() { return ELEMENT_NAME; }
        #endregion
    }
}
