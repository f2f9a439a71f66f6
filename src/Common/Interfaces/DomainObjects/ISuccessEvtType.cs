namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result-collection event raised on success.
    /// </summary>
    public interface ISuccessEvtType : IResultCollectionEvent
    {
    }
}
