/*
 * Pass-through message between channels: a source channel reference, output channel references and
 * an ordered list of message fields, with settable analysis, channel, fieldbus and tool contexts.
 */
using System.Collections.ObjectModel;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Pass-through message between channels.
    /// </summary>
    public interface IChannelsPassThroughType
    {
        IResultAnalysisType AnalysisContext { get; set; }
        IChannelType ChannelsContext { get; set; }
        IFieldbusType FieldbusContext { get; set; }
        ObservableCollection<IImageProcessingToolType> IptsContext { get; set; }
        int Key { get; set; }
        ISerializableObservableCollection<IPassThroughMessageFieldType> MessageFields { get; }
        ObservableCollection<IOutputChannelReferenceType> OutputChannelReferences { get; }
        int ParamId { get; }
        IOutputChannelReferenceType SourceChannelReference { get; }
        bool AddChannelReference(object child);
        void AddMessageField(IMessageField mf);
        IPassThroughMessageFieldType GetMessageField();
        /// <summary>
        /// InsertMessageField and ReplaceMessageField take a position in MessageFields;
        /// AddMessageField and RemoveMessageField take only the field.
        /// </summary>
        void InsertMessageField(int position, IMessageField mf);
        void RemoveChannelReference(object child);
        void RemoveMessageField(IMessageField mf);
        void ReplaceMessageField(int position, IMessageField mf);
    }
}
