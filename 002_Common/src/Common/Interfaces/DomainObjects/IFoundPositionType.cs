namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Found position of the job model.
    /// </summary>
    public interface IFoundPositionType
    {
    }
}
