namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Analysis evt reference of the job model.
    /// </summary>
    public interface IAnalysisEvtReferenceType
    {
    }
}
