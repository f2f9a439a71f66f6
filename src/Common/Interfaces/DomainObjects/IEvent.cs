namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event of the operating mode, identified by key and referenced item.
    /// </summary>
    public interface IEvent : IDomainObject
    {
        int Key { get; set; }
        int RefKey { get; set; }
    }
}
