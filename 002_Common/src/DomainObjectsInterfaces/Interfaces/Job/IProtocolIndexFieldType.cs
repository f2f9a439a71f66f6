namespace DomainObjectsInterfaces.Interfaces.Job
{
    /// <summary>
    /// Protocol index field of the job model.
    /// </summary>
    public interface IProtocolIndexFieldType
    {
    }
}
