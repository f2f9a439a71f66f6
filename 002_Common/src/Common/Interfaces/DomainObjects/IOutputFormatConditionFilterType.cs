namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format condition filter of the job model.
    /// </summary>
    public interface IOutputFormatConditionFilterType
    {
    }
}
