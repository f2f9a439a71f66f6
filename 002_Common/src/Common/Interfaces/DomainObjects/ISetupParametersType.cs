using System;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Holder of the setup parameters of a tool.
    /// </summary>
    public interface ISetupParametersType
    {
        object Item { get; set; }
        event EventHandler<EventArgs> NameChanged;
    }
}
