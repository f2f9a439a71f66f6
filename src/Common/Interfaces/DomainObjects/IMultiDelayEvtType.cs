namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Multi-delay event.
    /// </summary>
    public interface IMultiDelayEvtType : IEvent
    {
    }
}
