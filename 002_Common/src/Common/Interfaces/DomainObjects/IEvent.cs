namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event of the job model.
    /// </summary>
    public interface IEvent
    {
    }
}
