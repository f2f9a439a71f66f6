namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Custom of the job model.
    /// </summary>
    public interface ICustomType
    {
    }
}
