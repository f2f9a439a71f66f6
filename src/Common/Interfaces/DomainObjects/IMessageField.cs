namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Field of a message.
    /// </summary>
    public interface IMessageField
    {
    }
}
