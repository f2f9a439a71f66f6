namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image result of a tool.
    /// </summary>
    public interface IImageResultType
    {
    }
}
