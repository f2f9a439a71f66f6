namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result of one tool kind.
    /// </summary>
    public interface IToolResult : IDomainObject
    {
        uint IptKey { get; set; }
        bool LogicalResult { get; set; }
    }
}
