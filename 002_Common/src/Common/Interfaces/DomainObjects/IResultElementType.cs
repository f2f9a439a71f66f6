namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result element of the job model.
    /// </summary>
    public interface IResultElementType
    {
    }
}
