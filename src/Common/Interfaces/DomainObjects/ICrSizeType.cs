namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Size of a cropping region.
    /// </summary>
    public interface ICrSizeType : IDomainObject
    {
    }
}
