using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Localization;
using DomainObjects.PluginObjects.OutputDataformat;

namespace DomainObjects.PluginObjects.ResultAnalys.Events
{
    /// <summary>
    /// Partial read event.
    /// </summary>
    public class PartialReadEvent : ResultCollectionEventBase, IPartialReadEvtType
    {
        /// <summary>
        /// Stored element name for this event; the short constructor uses it, and GetElementName
        /// returns it, so both must stay the same string.
        /// </summary>
        private const string ELEMENT_NAME = "partialreadevent";

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="name">The object name.</param>
        /// <param name="doc">The owner document.</param>
        /// <param name="schema">The base schema.</param>
        public PartialReadEvent(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="doc">The owner document.</param>
        /// <param name="schema">The base schema.</param>
        public PartialReadEvent(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }

        /// <summary>
        /// Gets the name for the user interface.
        /// </summary>
        public override string ItemName
        {
            get { return "Partial Read"; }
        }

        /// <summary>
        /// Creates the output message.
        /// </summary>
        public override IOutputMessageType CreateMessage(IResultAnalysisType resultAnalysis)
        {
            var message = new OutputMessage(OwnerDocument as IExtendedXmlDocument, _baseSchema);
            // Marks the message as a partial read; without this line it would look the same as a
            // success message apart from its field.
            message.EventType = EnumMessageEventType.PartialRead;

            var messageFieldType = new MessageField(OwnerDocument as IExtendedXmlDocument, _baseSchema);

            var fieldType = new CustomFieldType(OwnerDocument as IExtendedXmlDocument, _baseSchema);
            (fieldType["fieldstring"] as IParam<string>).Value = "GA==";
            messageFieldType.FieldType.Item = fieldType;

            message.MessageFields.Add(messageFieldType);

            // Keeps the built message on the event as well as returning it; each call builds a new
            // message and replaces the stored one.
            Message = message; // set the message

            return message;
        }

        protected override string GetXsdTypeName()
        {
            // Must match the type name in the base schema, or the element cannot be checked
            // against it.
            return "partialReadEvtType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
    }
}
