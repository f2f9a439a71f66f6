namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Analysis of the job model.
    /// </summary>
    public interface IAnalysisType
    {
    }
}
