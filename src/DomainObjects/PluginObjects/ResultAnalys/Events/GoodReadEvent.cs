/*
 * Builds the good-read output message from the analysis's expression labels, with one field per
 * label that refers back to that label. No event type is set, and the message is kept in Message
 * as well as returned.
 */
using System.Xml.Schema;
using Common.Helpers;
using DomainObjects.PluginObjects.OutputDataformat;
using Common.Interfaces.DomainObjects;
using Common.Enums;


namespace DomainObjects.PluginObjects.ResultAnalys.Events
{
    public class GoodReadEvent : ResultCollectionEventBase, IGoodReadEvtType
    {
        private const string ELEMENT_NAME = "goodreadevent"; //<goodreadevent>
        public GoodReadEvent(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Uses goodreadevent as the element name.
        /// </summary>
        public GoodReadEvent(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        public override string ItemName
        {
            get { return "Good Read"; }
        }

        /// <summary>
        /// Fields follow label order, so three labels give three ExpressionIdToolFieldType fields
        /// and no labels give an empty message. resultAnalysis and its ExpressionType must be
        /// non-null.
        /// </summary>
        public override IOutputMessageType CreateMessage(IResultAnalysisType resultAnalysis)
        {
            OutputMessage message = new OutputMessage(OwnerDocument as IExtendedXmlDocument, _baseSchema);
            foreach (ILabel label in resultAnalysis.ExpressionType.Labels)
            {
                MessageField fld = new MessageField(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                ExpressionIdToolFieldType item = new ExpressionIdToolFieldType(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                item.ReferencedLabel = label;
                fld.FieldType.Item = item;
                message.MessageFields.Add(fld);
            }

            Message = message;
            return message;
        }

        protected override string GetXsdTypeName()
        {
            return "goodReadEvtType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
    }
}
