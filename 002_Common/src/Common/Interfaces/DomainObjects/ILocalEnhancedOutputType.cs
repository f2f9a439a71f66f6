namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Local enhanced output of the job model.
    /// </summary>
    public interface ILocalEnhancedOutputType
    {
    }
}
