namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result-collection event raised on a match code.
    /// </summary>
    public interface IMatchCodeEvtType : IResultCollectionEvent
    {
    }
}
