namespace Common.Interfaces.Statistics
{
    /// <summary>
    /// Time stamp of the job model.
    /// </summary>
    public interface ITimeStampType
    {
    }
}
