namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Rising edge event of the job model.
    /// </summary>
    public interface IRisingEdgeEventType
    {
    }
}
