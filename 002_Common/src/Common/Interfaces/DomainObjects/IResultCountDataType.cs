namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result count data of the job model.
    /// </summary>
    public interface IResultCountDataType
    {
    }
}
