namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output event item of the job model.
    /// </summary>
    public interface IOutputEventItem
    {
    }
}
