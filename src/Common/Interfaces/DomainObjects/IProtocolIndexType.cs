/*
 * Ties a protocol index to a source output channel, with caller-set channel and fieldbus contexts
 * and an event raised when the selected channel changes.
 */
using System;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Protocol index read from a channel.
    /// </summary>
    public interface IProtocolIndexType
    {
        IChannelType ChannelsContext { get; set; }
        IFieldbusType FieldbusContext { get; set; }
        int Key { get; set; }
        int ParamId { get; }
        IOutputChannelReferenceType SourceChannelReference { get; }
        event Action<object, IProtocolIndexType> SelectedChannelChanged;
        void RefreshVisualSelectedChannel();
        /// <summary>
        /// Takes an untyped object; the bool result lets callers check whether it was set.
        /// </summary>
        bool SetSourceChannelReference(object child);
    }
}
