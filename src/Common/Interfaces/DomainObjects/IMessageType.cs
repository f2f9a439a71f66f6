namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message with fields and channel references.
    /// </summary>
    public interface IMessageType
    {
        void RemoveMessageField(IMessageField mf);
    }
}
