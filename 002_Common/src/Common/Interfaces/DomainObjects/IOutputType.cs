namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output of the job model.
    /// </summary>
    public interface IOutputType
    {
    }
}
