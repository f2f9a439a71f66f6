namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result-collection event raised on a partial read.
    /// </summary>
    public interface IPartialReadEvtType : IResultCollectionEvent
    {
    }
}
