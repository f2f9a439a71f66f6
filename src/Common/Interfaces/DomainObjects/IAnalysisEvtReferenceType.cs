namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event that refers to a result analysis.
    /// </summary>
    public interface IAnalysisEvtReferenceType : IEvent
    {
        string EventName { get; set; }
    }
}
