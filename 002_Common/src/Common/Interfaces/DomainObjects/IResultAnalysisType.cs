namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result analysis of the job model.
    /// </summary>
    public interface IResultAnalysisType
    {
    }
}
