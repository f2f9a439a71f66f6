namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result-collection event raised on a no read.
    /// </summary>
    public interface INoReadEvtType : IResultCollectionEvent
    {
    }
}
