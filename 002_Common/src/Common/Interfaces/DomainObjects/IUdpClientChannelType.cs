namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Udp client channel of the job model.
    /// </summary>
    public interface IUdpClientChannelType
    {
    }
}
