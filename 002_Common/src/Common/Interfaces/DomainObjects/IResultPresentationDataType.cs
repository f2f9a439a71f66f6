namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result presentation data of the job model.
    /// </summary>
    public interface IResultPresentationDataType
    {
    }
}
