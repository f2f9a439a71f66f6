namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Profinet IO channel of the job model.
    /// </summary>
    public interface IProfinetIOChannelType
    {
    }
}
