/*
 * Builds the failure event's output message: NoRead event type and one custom field whose field
 * string is a fixed literal. This is the same content that NoReadEvent produces, and the message
 * is kept in Message as well as returned.
 */
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.PluginObjects.OutputDataformat;

namespace DomainObjects.PluginObjects.ResultAnalys.Events
{
    public class FailureEvent : ResultCollectionEventBase, IFailureEvtType
    {
        private const string ELEMENT_NAME = "failureevent"; //<failureevent>
        /// <summary>
        /// Uses failureevent as the element name.
        /// </summary>
        public FailureEvent(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME, doc, schema)
        {
        }

        public FailureEvent(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        public override string ItemName
        {
            get { return "Failure"; }
        }

        /// <summary>
        /// resultAnalysis is not used. Each call builds a new message and replaces the one held in
        /// Message. The custom field's fieldstring parameter must exist as IParam&lt;string&gt;, or
        /// the assignment throws.
        /// </summary>
        public override IOutputMessageType CreateMessage(IResultAnalysisType resultAnalysis)
        {
            OutputMessage message = new OutputMessage(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
            message.EventType = EnumMessageEventType.NoRead;
            MessageField fld = new MessageField(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
            CustomFieldType item = new CustomFieldType(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
            (item["fieldstring"] as IParam<string>).Value = "GA==";
            fld.FieldType.Item = item;
            message.MessageFields.Add(fld);
            Message = message;
            return message;
        }

        protected override string GetXsdTypeName()
        {
            return "failureEvtType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
    }
}
