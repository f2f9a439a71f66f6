namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Time stamp of the statistics.
    /// </summary>
    public interface ITimeStampType
    {
    }
}
