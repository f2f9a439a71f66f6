/*
 * An XmlDocument that keeps the XmlSchema it was given, so the elements it creates can be built by
 * the container as typed domain objects; the interface members forward to the inherited
 * XmlDocument properties.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Helpers.ContainerAccessor;

namespace DomainObjects.Base
{
    public class ExtendedXmlDocument : XmlDocument, IExtendedXmlDocument
    {
        private readonly XmlSchema _schema;

        public ExtendedXmlDocument(XmlSchema schema)
        {
            _schema = schema;
        }

        public XmlElement CreateElement(string name, Type type)
        {
            // The container builds the object from the type, the name, this document and the
            // schema; a result that is not an XmlElement makes the cast throw.
            var element = ContainerAccessor.Current.ResolveExternalTypeHelper(type, name, this, _schema);
            return (XmlElement)element;
        }

        public bool IsRuleDocument { get; set; }
        #region IExtendedXmlDocument implementation

        XmlElement IExtendedXmlDocument.DocumentElement
        {
            get { return DocumentElement; }
        }

        bool IExtendedXmlDocument.PreserveWhitespace
        {
            get { return PreserveWhitespace; }
            set { PreserveWhitespace = value; }
        }

        #endregion
    }
}
