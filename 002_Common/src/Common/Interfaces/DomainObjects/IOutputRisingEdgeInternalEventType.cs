namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output rising edge internal event of the job model.
    /// </summary>
    public interface IOutputRisingEdgeInternalEventType
    {
    }
}
