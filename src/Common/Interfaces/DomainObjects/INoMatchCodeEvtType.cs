namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result-collection event raised when the code does not match.
    /// </summary>
    public interface INoMatchCodeEvtType : IResultCollectionEvent
    {
    }
}
