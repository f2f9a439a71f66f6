namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result-collection event raised on a multiple read.
    /// </summary>
    public interface IMultipleReadEvtType : IResultCollectionEvent
    {
    }
}
