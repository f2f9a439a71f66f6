namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Protocol index of the job model.
    /// </summary>
    public interface IProtocolIndexType
    {
    }
}
