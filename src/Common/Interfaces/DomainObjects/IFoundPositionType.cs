namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Position where a code was found.
    /// </summary>
    public interface IFoundPositionType : IDomainObject
    {
    }
}
