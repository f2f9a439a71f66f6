namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result presentation data of a result analysis.
    /// </summary>
    public interface IResultPresentationDataType
    {
    }
}
