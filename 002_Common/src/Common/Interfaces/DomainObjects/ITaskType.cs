namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Task of the job model.
    /// </summary>
    public interface ITaskType
    {
    }
}
