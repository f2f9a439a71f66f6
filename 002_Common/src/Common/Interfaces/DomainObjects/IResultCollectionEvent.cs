namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event raised by a result collection, with its message.
    /// </summary>
    public interface IResultCollectionEvent : IEvent
    {
        string ItemName { get; }
        IOutputMessageType Message { get; set; }
        int ParamId { get; }
        IOutputMessageType CreateMessage(IResultAnalysisType resultAnalysis);
    }
}
