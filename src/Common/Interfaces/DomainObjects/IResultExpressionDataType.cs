namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result expression data of a result analysis.
    /// </summary>
    public interface IResultExpressionDataType
    {
    }
}
