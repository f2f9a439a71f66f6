namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output falling edge internal event of the job model.
    /// </summary>
    public interface IOutputFallingEdgeInternalEventType
    {
    }
}
