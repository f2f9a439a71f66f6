namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Slave statistic values of the job model.
    /// </summary>
    public interface ISlaveStatisticValuesType
    {
    }
}
