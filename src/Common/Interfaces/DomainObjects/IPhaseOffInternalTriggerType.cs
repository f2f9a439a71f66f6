namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal trigger that ends the reading phase.
    /// </summary>
    public interface IPhaseOffInternalTriggerType
    {
        IParamSet Triggers { get; }
    }
}
