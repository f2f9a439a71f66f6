namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Custom AIM identifiers of the data format.
    /// </summary>
    public interface ICustomAimIdentifiersType
    {
    }
}
