namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Statistic values of the job model.
    /// </summary>
    public interface IStatisticValuesType
    {
    }
}
