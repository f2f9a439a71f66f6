namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Pass through message field of the job model.
    /// </summary>
    public interface IPassThroughMessageFieldType
    {
    }
}
