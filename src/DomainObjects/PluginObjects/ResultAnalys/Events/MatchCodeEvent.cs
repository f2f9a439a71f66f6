/*
 * Defines the success-side result event for match-code analysis. Its output message gets one
 * expression-id field per label of the analysis expression. Serialization uses the element and XSD
 * type names returned by its overrides.
 */
using System.Xml.Schema;
using DomainObjects.PluginObjects.OutputDataformat;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.PluginObjects.ResultAnalys;

namespace DomainObjects.PluginObjects.ResultAnalys.Events
{
    public class MatchCodeEvent : ResultCollectionEventBase, IMatchCodeEvtType
    {
        #region Constructors
        public MatchCodeEvent(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Passes the same text as ELEMENT_NAME, so the name given to the base matches the one
        /// GetElementName returns.
        /// </summary>
        public MatchCodeEvent(IExtendedXmlDocument doc, XmlSchema schema)
            : this ("matchcodeevent", doc, schema)
        {
        }

        #endregion

        #region Private & privates
        private const string ELEMENT_NAME = "matchcodeevent";

        #region <ITreeViewObject>
        public override string ItemName { get { return "Match Code"; } }

        #endregion


		#region Interface model overrides
        /// <summary>
        /// Builds a new OutputMessage on each call and replaces Message with it. If there are no
        /// labels, the message has no fields. For example, labels A and B give two message fields,
        /// each referencing one label.
        /// </summary>
        public override IOutputMessageType CreateMessage(IResultAnalysisType resultAnalysis)
        {
            // Create the element
            var outputMessage = new OutputMessage(OwnerDocument as IExtendedXmlDocument, _baseSchema);

            // Add one message field, with the required plit and decoder levels (expression id)
            foreach (var label in resultAnalysis.ExpressionType.Labels)
            {
                var messageField = new MessageField(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                var expIdField = new ExpressionIdToolFieldType(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                // Links the field to this label. The resulting field type is placed in the message
                // field's FieldType.Item slot.
                expIdField.ReferencedLabel = label;

                messageField.FieldType.Item = expIdField;

                // Add to the output message as a message field
                outputMessage.MessageFields.Add(messageField);
            }

            // The message is stored on the event as well as returned, so later reads of Message
            // see the one just built.
            Message = outputMessage;
            return outputMessage;
        }

        #endregion

        #region Serialization

        protected override string GetXsdTypeName() { return "matchCodeEvtType"; }
        protected override string GetElementName() { return ELEMENT_NAME; }
        #endregion

        #endregion
    }
}
