namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// PROFINET IO channel.
    /// </summary>
    public interface IProfinetIOChannelType : IFieldbus
    {
    }
}
