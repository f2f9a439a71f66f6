namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event raised by a channel.
    /// </summary>
    public interface IChannelEvtType : IEvent
    {
        string EventName { get; set; }
    }
}
