namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Phase off internal trigger of the job model.
    /// </summary>
    public interface IPhaseOffInternalTriggerType
    {
    }
}
