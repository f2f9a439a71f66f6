/*
 * Defines the failure-side result event for match-code analysis. Its output message gets a single
 * custom field, whatever the analysis contains. Serialization uses the element and XSD type names
 * from its overrides.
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
    public class NoMatchCodeEvent : ResultCollectionEventBase, INoMatchCodeEvtType
    {
        #region Constructors
        public NoMatchCodeEvent(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Passes the same text as ELEMENT_NAME, so the base name and GetElementName agree.
        /// </summary>
        public NoMatchCodeEvent(IExtendedXmlDocument doc, XmlSchema schema)
            : this ("nomatchcodeevent", doc, schema)
        {
        }

        #endregion

        #region Private & privates
        private const string ELEMENT_NAME = "nomatchcodeevent";

        #region <ITreeViewObject>
        public override string ItemName { get { return "No Match Code"; } }

        #endregion

		#region Interface model overrides
        /// <summary>
        /// Creates a new message on each call and replaces Message with it. Unlike MatchCodeEvent,
        /// it adds no per-label fields.
        /// </summary>
        public override IOutputMessageType CreateMessage(IResultAnalysisType resultAnalysis)
        {
            // Create the element
            var outputMessage = new OutputMessage(OwnerDocument as IExtendedXmlDocument, _baseSchema);

            // No event children
            // Add a string that contain 'NoMatchCode'
            var messageFieldNMC = new MessageField(OwnerDocument as IExtendedXmlDocument, _baseSchema);
            var customFieldType = new CustomFieldType(OwnerDocument as IExtendedXmlDocument, _baseSchema);

            // The single custom field type fills the message field's FieldType.Item, the same slot
            // MatchCodeEvent uses for its expression-id fields.
            messageFieldNMC.FieldType.Item = customFieldType;

            // Add to the output message as a message field
            outputMessage.MessageFields.Add(messageFieldNMC);

            Message = outputMessage;
            return outputMessage;
        }

        #endregion

        #region Serialization

        protected override string GetXsdTypeName() { return "noMatchCodeEvtType"; }
        protected override string GetElementName() { return ELEMENT_NAME; }
        #endregion

        #endregion
    }
}
