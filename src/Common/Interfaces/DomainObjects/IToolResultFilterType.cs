namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result of a filter.
    /// </summary>
    public interface IToolResultFilterType : IToolResult
    {
    }
}
