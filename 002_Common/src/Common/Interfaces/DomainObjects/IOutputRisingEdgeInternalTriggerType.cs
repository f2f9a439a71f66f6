namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output rising edge internal trigger of the job model.
    /// </summary>
    public interface IOutputRisingEdgeInternalTriggerType
    {
    }
}
