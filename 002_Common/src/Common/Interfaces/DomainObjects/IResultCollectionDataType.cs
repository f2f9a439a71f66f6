namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result collection data of the job model.
    /// </summary>
    public interface IResultCollectionDataType
    {
    }
}
