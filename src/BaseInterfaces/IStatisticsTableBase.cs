namespace BaseInterfaces
{
    /// <summary>
    /// Statistics table, as parsed from the device's statistics stream.
    /// </summary>
    public interface IStatisticsTableBase
    {
    }
}
