namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result location of the job model.
    /// </summary>
    public interface IResultLocationType
    {
    }
}
