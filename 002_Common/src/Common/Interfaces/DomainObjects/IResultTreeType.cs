namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result tree of the job model.
    /// </summary>
    public interface IResultTreeType
    {
    }
}
