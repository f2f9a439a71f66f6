namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output falling edge internal trigger of the job model.
    /// </summary>
    public interface IOutputFallingEdgeInternalTriggerType
    {
    }
}
