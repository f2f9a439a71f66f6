namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal event that switches an output on.
    /// </summary>
    public interface IOutputRisingEdgeInternalEventType
    {
    }
}
