namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message of the job model.
    /// </summary>
    public interface IMessageType
    {
    }
}
