/*
 * Builds the no-code output message with one custom field left as created, with no event type and
 * no field string set.
 */
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.PluginObjects.OutputDataformat;

namespace DomainObjects.PluginObjects.ResultAnalys.Events
{
    public class NoCodeEvent : ResultCollectionEventBase, INoCodeEvtType
    {
        /// <summary>
        /// This is the only constructor, so callers pass the element name, while GetElementName
        /// reports nocodeevent.
        /// </summary>
        public NoCodeEvent(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        public override string ItemName
        {
            get { return "No Code"; }
        }

        /// <summary>
        /// resultAnalysis is not used, and each call replaces Message with a new message.
        /// </summary>
        public override IOutputMessageType CreateMessage(IResultAnalysisType resultAnalysis)
        {
            OutputMessage message = new OutputMessage(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
            MessageField fld = new MessageField(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
            fld.FieldType.Item = new CustomFieldType(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
            message.MessageFields.Add(fld);
            Message = message;
            return message;
        }

        protected override string GetXsdTypeName()
        {
            return "noCodeEvtType";
        }

        protected override string GetElementName()
        {
            return "nocodeevent";
        }
    }
}
