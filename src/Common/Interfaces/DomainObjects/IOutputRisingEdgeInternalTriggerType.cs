namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal trigger that switches an output on.
    /// </summary>
    public interface IOutputRisingEdgeInternalTriggerType
    {
        IParamSet Triggers { get; }
    }
}
