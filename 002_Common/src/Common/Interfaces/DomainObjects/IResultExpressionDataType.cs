namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result expression data of the job model.
    /// </summary>
    public interface IResultExpressionDataType
    {
    }
}
