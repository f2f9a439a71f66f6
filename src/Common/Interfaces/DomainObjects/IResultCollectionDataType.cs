namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result collection data of a result analysis.
    /// </summary>
    public interface IResultCollectionDataType
    {
    }
}
