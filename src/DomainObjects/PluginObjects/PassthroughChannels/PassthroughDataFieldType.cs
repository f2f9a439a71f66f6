/*
 * Represents the passthrough data field kind that PassThroughMessageFieldElementType places under
 * its fieldtype element, and its element name is one of that class's dictionary keys. Like the
 * address kind, it holds one generic cutting setting in _params under genericcuttingtype and
 * raises a notification when that setting is replaced.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.PluginObjects.OutputDataformat;

namespace DomainObjects.PluginObjects.PassthroughChannels
{
    public class PassthroughDataFieldType : DomainObjectBase , IPassthroughDataFieldType
    {
        #region Private fields

        private const string ELEMENT_NAME = "passthroughdatafieldtype";
        #endregion

        #region Constructors
        /// <summary>
        /// Defaults the element name to passthroughdatafieldtype, the key that
        /// PassThroughMessageFieldElementType maps to this class.
        /// </summary>
        public PassthroughDataFieldType(IExtendedXmlDocument doc, XmlSchema schema): base(ELEMENT_NAME,doc,schema)
        {
        }

        public PassthroughDataFieldType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
        }
        #endregion

        #region Others Methods and Functions

        #region Implementation of IPassthroughDataFieldType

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
        #endregion

        #region Overrides of DomainObjectBase

        protected override string GetXsdTypeName()
        {
            return "passThroughDataFieldType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #endregion
    }
}
