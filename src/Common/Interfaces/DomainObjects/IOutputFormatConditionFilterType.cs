namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format conditions of a filter.
    /// </summary>
    public interface IOutputFormatConditionFilterType : IToolOutputFormatCondition
    {
    }
}
