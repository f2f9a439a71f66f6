namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Timeout event.
    /// </summary>
    public interface ITimeoutEvtType : IEvent
    {
    }
}
