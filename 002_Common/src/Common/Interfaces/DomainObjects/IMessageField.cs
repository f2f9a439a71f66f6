namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field of the job model.
    /// </summary>
    public interface IMessageField
    {
    }
}
