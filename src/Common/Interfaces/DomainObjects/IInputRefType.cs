using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Reference to an input.
    /// </summary>
    public interface IInputRefType : IEvent, IReferencable
    {
        string EventName { get; set; }
        new int RefKey { get; set; }
    }
}
