namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Kind of field of an output message.
    /// </summary>
    public interface IOutputMessageFieldElementType : IMessageFieldElementType
    {
    }
}
