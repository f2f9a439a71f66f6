using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event raised by a channel.
    /// </summary>
    public interface IChannelEvtType : IEvent, IReferencable
    {
        string EventName { get; set; }
        new int RefKey { get; set; }
    }
}
