/*
 * Defines the idnetchannel channel kind. The name, document and schema pass straight to
 * ChannelBase, and the class supplies two values the base reads: the element name idnetchannel and
 * the XSD type name idNetChannelType.
 */
#region

using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;

#endregion

namespace DomainObjects.PluginObjects.Channels
{
    public class IdNetChannelType : ChannelBase, IIdNetChannelType
    {
        private const string ELEMENT_NAME = "idnetchannel";

        
        #region Constructors

        public IdNetChannelType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {

        }
       
        #endregion

        #region Overrides of DomainObjectBase

        protected override string GetXsdTypeName()
        {
            return "idNetChannelType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion

        
    }
}
