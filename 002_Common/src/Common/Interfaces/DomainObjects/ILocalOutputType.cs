namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Local output of the job model.
    /// </summary>
    public interface ILocalOutputType
    {
    }
}
