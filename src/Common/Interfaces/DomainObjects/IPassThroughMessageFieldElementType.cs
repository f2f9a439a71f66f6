namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Kind of field of a pass-through message.
    /// </summary>
    public interface IPassThroughMessageFieldElementType : IMessageFieldElementType
    {
    }
}
