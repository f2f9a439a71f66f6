using System;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event raised by an input level.
    /// </summary>
    public interface IInputLevelType : IEvent
    {
        String EventName { get; set; }
    }
}
