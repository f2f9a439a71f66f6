/*
 * Declares a diagnostic message with a key, its ordered message fields and the output channel
 * references it is sent on. Context properties let a caller hand the message the analysis,
 * channels, fieldbuses and tools it may refer to. MessageFields and OutputChannelReferences have
 * no setter, so callers change what those collections hold rather than replace them.
 */
using System.Collections.ObjectModel;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Diagnostic message sent on output channels.
    /// </summary>
    public interface IDiagnosticMessageType
    {
        IResultAnalysisType AnalysisContext { get; set; }
        IChannelType ChannelsContext { get; set; }
        IFieldbusType FieldbusContext { get; set; }
        ObservableCollection<IImageProcessingToolType> IptsContext { get; set; }
        int Key { get; set; }
        ISerializableObservableCollection<IDiagnosticMessageFieldType> MessageFields { get; }
        ObservableCollection<IOutputChannelReferenceType> OutputChannelReferences { get; }
        int ParamId { get; }
        bool AddChannelReference(object child);
        void AddMessageField(IMessageField mf);
        IDiagnosticMessageFieldType GetMessageField();
        /// <summary>
        /// Position is an index into MessageFields. Fields come in as the IMessageField base type,
        /// while GetMessageField returns the diagnostic field type.
        /// </summary>
        void InsertMessageField(int position, IMessageField mf);
        void RemoveChannelReference(object child);
        void RemoveMessageField(IMessageField mf);
        void ReplaceMessageField(int position, IMessageField mf);
    }
}
