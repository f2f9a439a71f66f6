namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Reference to an input.
    /// </summary>
    public interface IInputRefType : IEvent
    {
        string EventName { get; set; }
    }
}
