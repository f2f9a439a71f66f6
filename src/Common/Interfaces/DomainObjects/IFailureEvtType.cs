namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result-collection event raised on failure.
    /// </summary>
    public interface IFailureEvtType : IResultCollectionEvent
    {
    }
}
