namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format conditions of one tool kind.
    /// </summary>
    public interface IToolOutputFormatCondition : IDomainObject
    {
    }
}
