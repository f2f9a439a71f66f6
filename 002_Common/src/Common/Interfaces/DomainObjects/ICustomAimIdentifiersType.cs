namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Custom aim identifiers of the job model.
    /// </summary>
    public interface ICustomAimIdentifiersType
    {
    }
}
