using System;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Operating mode of a task: trigger and reading phases.
    /// </summary>
    public interface IOperatingModeType
    {
        ITriggerType AcquisitionTrigger { get; }
        IGeneralOpModeSettingsType GeneralSettings { get; }
        bool IsOneShotSelected { get; set; }
        IPhaseOffType ReadingPhaseOffType { get; }
        IPhaseOnType ReadingPhaseOn { get; }
        event EventHandler PhaseModeChanged;
    }
}
