namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Periodic event.
    /// </summary>
    public interface IPeriodicEvtType : IEvent
    {
    }
}
