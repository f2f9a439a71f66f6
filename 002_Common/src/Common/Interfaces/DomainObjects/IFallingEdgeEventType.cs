namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Falling edge event of the job model.
    /// </summary>
    public interface IFallingEdgeEventType
    {
    }
}
