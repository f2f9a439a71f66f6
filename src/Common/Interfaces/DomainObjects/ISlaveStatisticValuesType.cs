namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Statistic values of a slave device.
    /// </summary>
    public interface ISlaveStatisticValuesType
    {
        int StationNumber { get; }
    }
}
