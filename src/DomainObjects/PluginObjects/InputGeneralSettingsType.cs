/*
 * Domain object for the input general settings element, supplying its XSD type name, XML element
 * name and item name as fixed strings; construction passes straight through to the base.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects
{
    public class InputGeneralSettingsType : DomainObjects.Base.DomainObjectBase, IInputGeneralSettingsType
    {
        #region Constructors

        public InputGeneralSettingsType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        #endregion Constructors

        protected override string GetXsdTypeName()
        {
            return "inputGeneralSettingsType";
        }

        protected override string GetElementName()
        {
            return "inputgeneralsettings";
        }

        public string ItemName
        {
            get { return "InputGeneralSettings"; }
        }
    }
}
