namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal trigger that switches an output off.
    /// </summary>
    public interface IOutputFallingEdgeInternalTriggerType
    {
        IParamSet Triggers { get; }
    }
}
