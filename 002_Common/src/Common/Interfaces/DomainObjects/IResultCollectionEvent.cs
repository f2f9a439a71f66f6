namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result collection event of the job model.
    /// </summary>
    public interface IResultCollectionEvent
    {
    }
}
