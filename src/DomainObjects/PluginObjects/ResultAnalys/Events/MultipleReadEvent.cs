/*
 * Builds the multiple-read output message: MultipleRead event type and one custom field holding a
 * fixed literal string. The message is kept in Message as well as returned.
 */
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.PluginObjects.OutputDataformat;

namespace DomainObjects.PluginObjects.ResultAnalys.Events
{
    public class MultipleReadEvent : ResultCollectionEventBase, IMultipleReadEvtType
    {
        private const string ELEMENT_NAME = "multiplereadevent"; //<multiplereadevent>
        /// <summary>
        /// Uses multiplereadevent as the element name.
        /// </summary>
        public MultipleReadEvent(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        public MultipleReadEvent(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        public override string ItemName
        {
            get { return "Multiple Read"; }
        }

        /// <summary>
        /// resultAnalysis is not used, and every call replaces Message with a new message. The
        /// fieldstring parameter must exist on the custom field as IParam&lt;string&gt;.
        /// </summary>
        public override IOutputMessageType CreateMessage(IResultAnalysisType resultAnalysis)
        {
            OutputMessage message = new OutputMessage(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
            message.EventType = EnumMessageEventType.MultipleRead;
            MessageField fld = new MessageField(OwnerDocument as IExtendedXmlDocument, _baseSchema);
            CustomFieldType item = new CustomFieldType(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
            (item["fieldstring"] as IParam<string>).Value = "Pw==";
            fld.FieldType.Item = item;
            message.MessageFields.Add(fld);
            Message = message;
            return message;
        }

        protected override string GetXsdTypeName()
        {
            return "multipleReadEvtType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
    }
}
