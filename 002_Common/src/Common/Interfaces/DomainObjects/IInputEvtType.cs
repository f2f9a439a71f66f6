namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event raised by an input.
    /// </summary>
    public interface IInputEvtType : IEvent
    {
        int Edge { get; set; }
        string EventName { get; set; }
    }
}
