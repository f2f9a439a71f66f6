namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Reference to an output channel.
    /// </summary>
    public interface IOutputChannelReferenceType : IDomainObject
    {
        int RefKey { get; set; }
    }
}
