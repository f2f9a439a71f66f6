using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event raised by a result collection, with its message.
    /// </summary>
    public interface IResultCollectionEvent : IEvent, IReferencable
    {
        string ItemName { get; }
        IOutputMessageType Message { get; set; }
        int ParamId { get; }
        new int RefKey { get; set; }
        IOutputMessageType CreateMessage(IResultAnalysisType resultAnalysis);
    }
}
