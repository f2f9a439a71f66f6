namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field element of the job model.
    /// </summary>
    public interface IMessageFieldElementType
    {
    }
}
