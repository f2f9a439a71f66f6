namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Job of the job model.
    /// </summary>
    public interface IJobType
    {
    }
}
