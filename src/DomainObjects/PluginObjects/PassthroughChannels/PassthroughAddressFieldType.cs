/*
 * Represents the passthrough address field kind that PassThroughMessageFieldElementType places
 * under its fieldtype element, and its element name is one of that class's dictionary keys. It
 * carries one generic cutting setting kept in _params and raises a notification when that setting
 * is replaced.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.PluginObjects.OutputDataformat;

namespace DomainObjects.PluginObjects.PassthroughChannels
{
    public class PassthroughAddressFieldType : DomainObjectBase , IPassthroughAddressFieldType
    {
        private const string ELEMENT_NAME = "passthroughaddressfieldtype";
        
        /// <summary>
        /// Defaults the element name to passthroughaddressfieldtype, the key that
        /// PassThroughMessageFieldElementType maps to this class.
        /// </summary>
        public PassthroughAddressFieldType(IExtendedXmlDocument doc, XmlSchema schema) : base(ELEMENT_NAME, doc, schema)
        {
        }

        public PassthroughAddressFieldType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
        }

        #region Implementation of IPassthroughAddressFieldType

        public GenericCuttingType GenericCutting
        {
            // The as cast returns null when the stored entry is not a GenericCuttingType.
            get { return _params["genericcuttingtype"] as GenericCuttingType; }
            set
            {
                _params["genericcuttingtype"] = value;
                RaisePropertyChanged("GenericCutting");
            }
        }

        #endregion

        #region Overrides of DomainObjectBase
        protected override string GetXsdTypeName()
        {
            return "passThroughAddressFieldType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion
    }
}
