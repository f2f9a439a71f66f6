namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// TCP client channel.
    /// </summary>
    public interface ITcpClientChannelType : IChannel
    {
    }
}
