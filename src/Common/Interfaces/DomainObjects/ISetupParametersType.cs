using System;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Holder of the setup parameters of a tool.
    /// </summary>
    public interface ISetupParametersType : IChoiceItem
    {
        event EventHandler<EventArgs> NameChanged;
    }
}
