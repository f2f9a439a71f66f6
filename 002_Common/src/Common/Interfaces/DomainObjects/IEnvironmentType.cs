namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Environment of the job model.
    /// </summary>
    public interface IEnvironmentType
    {
    }
}
