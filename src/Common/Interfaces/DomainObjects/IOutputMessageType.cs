/*
 * Declares an output message with a key, ordered fields, output channel references and referenced
 * result-collection events. Caller-set context properties give it the analyses, channels, events,
 * fieldbuses and tools it may refer to. It follows the diagnostic message's shape and adds events,
 * a user type and two read-only flags. RemoveMessageField comes from IMessageType.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseInterfaces.Enums;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output message of the data format.
    /// </summary>
    public interface IOutputMessageType : IDomainObject, IMessageType
    {
        IResultAnalysisType AnalysisContext { get; set; }
        IChannelType ChannelsContext { get; set; }
        UserClassTypesEnum CurrentUserType { get; set; }
        IEnumerable<IResultCollectionEvent> EventsContext { get; set; }
        IFieldbusType FieldbusContext { get; set; }
        Boolean HasChannelReferences { get; }
        ObservableCollection<IImageProcessingToolType> IptsContext { get; set; }
        Boolean IsCollectionSeparatorVisible { get; }
        int Key { get; set; }
        ISerializableObservableCollection<IOutputMessageFieldType> MessageFields { get; }
        ObservableCollection<IOutputChannelReferenceType> OutputChannelReferences { get; }
        int ParamId { get; }
        ObservableCollection<IResultCollectionEvent> ReferencedEvents { get; }
        bool AddChannelReference(object child);
        void AddMessageField(IMessageField mf);
        IOutputMessageFieldType GetMessageField();
        /// <summary>
        /// Position indexes MessageFields. Fields come in as IMessageField, while GetMessageField
        /// returns the output field type.
        /// </summary>
        void InsertMessageField(Int32 position, IMessageField mf);
        void RemoveChannelReference(object child);
        void ReplaceMessageField(Int32 position, IMessageField mf);
    }
}
