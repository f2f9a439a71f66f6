namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Enhanced local output.
    /// </summary>
    public interface ILocalEnhancedOutputType
    {
    }
}
