namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Pass through message field element of the job model.
    /// </summary>
    public interface IPassThroughMessageFieldElementType
    {
    }
}
