namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result-collection event raised on a good read.
    /// </summary>
    public interface IGoodReadEvtType : IResultCollectionEvent
    {
    }
}
