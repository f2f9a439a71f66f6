namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// TCP server channel.
    /// </summary>
    public interface ITcpServerChannelType : IChannel
    {
    }
}
