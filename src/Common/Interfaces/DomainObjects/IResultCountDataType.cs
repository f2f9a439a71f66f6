namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result count data of a result analysis.
    /// </summary>
    public interface IResultCountDataType
    {
    }
}
