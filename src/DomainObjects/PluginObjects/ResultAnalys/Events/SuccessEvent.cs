using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Localization;
using DomainObjects.PluginObjects.OutputDataformat;

namespace DomainObjects.PluginObjects.ResultAnalys.Events
{
    /// <summary>
    /// Success event.
    /// </summary>
    public class SuccessEvent : ResultCollectionEventBase, ISuccessEvtType
    {
        /// <summary>
        /// Stored element name for this event; the short constructor uses it, and GetElementName
        /// returns it, so the two must agree.
        /// </summary>
        private const string ELEMENT_NAME = "successevent";

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="doc">The owner document.</param>
        /// <param name="schema">The base schema.</param>
        public SuccessEvent(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {
        }
        
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="name">The object name.</param>
        /// <param name="doc">The owner document.</param>
        /// <param name="schema">The base schema.</param>
        public SuccessEvent(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        protected override string GetXsdTypeName()
        {
            // Must match the type name in the base schema, or the element cannot be checked
            // against it.
            return "successEvtType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        /// Gets the name for the user interface.
        /// </summary>
        public override string ItemName
        {
            get { return "Success"; }
        }

        /// <summary>
        /// Creates the output message.
        /// </summary>
        /// <param name="resultAnalysis">The result analysis.</param>
        public override IOutputMessageType CreateMessage(IResultAnalysisType resultAnalysis)
        {
            // Unlike the partial read event, no event type is set here, so the message keeps
            // whatever default OutputMessage gives it.
            var message = new OutputMessage(OwnerDocument as IExtendedXmlDocument, _baseSchema);
            
            var messageFieldType = new MessageField(OwnerDocument as IExtendedXmlDocument, _baseSchema);

            // The only field sent is the collection identifier; the result analysis argument is
            // not used.
            messageFieldType.FieldType.Item = new CollectionIdToolFieldType(OwnerDocument as IExtendedXmlDocument, _baseSchema);

            message.MessageFields.Add(messageFieldType);

            // Each call builds a new message and replaces the stored one, so earlier messages are
            // no longer held by the event.
            Message = message; // set the message

            return message;
        }
    }
}
