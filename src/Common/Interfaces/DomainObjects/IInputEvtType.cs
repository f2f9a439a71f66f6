using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event raised by an input.
    /// </summary>
    public interface IInputEvtType : IEvent, IReferencable
    {
        int Edge { get; set; }
        string EventName { get; set; }
        new int RefKey { get; set; }
    }
}
