namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Local output.
    /// </summary>
    public interface ILocalOutputType
    {
    }
}
