namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Raised when an event is added to or removed from its source object.
    /// </summary>
    public delegate void EventEventHandler(object eventInstance, object source);
}
