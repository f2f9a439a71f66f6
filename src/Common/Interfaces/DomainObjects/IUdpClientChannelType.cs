namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// UDP client channel.
    /// </summary>
    public interface IUdpClientChannelType : IChannel
    {
    }
}
