namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Protocol index reference of the job model.
    /// </summary>
    public interface IProtocolIndexReferenceType
    {
    }
}
