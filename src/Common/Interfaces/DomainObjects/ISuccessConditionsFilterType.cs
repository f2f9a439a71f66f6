namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions of a filter.
    /// </summary>
    public interface ISuccessConditionsFilterType : IToolSuccessCondition
    {
    }
}
