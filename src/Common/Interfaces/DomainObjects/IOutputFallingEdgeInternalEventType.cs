namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal event that switches an output off.
    /// </summary>
    public interface IOutputFallingEdgeInternalEventType
    {
    }
}
