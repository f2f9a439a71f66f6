using System;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event raised by an input level.
    /// </summary>
    public interface IInputLevelType : IEvent, IReferencable
    {
        String EventName { get; set; }
        new int RefKey { get; set; }
    }
}
