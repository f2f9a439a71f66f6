namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// FTP client channel.
    /// </summary>
    public interface IFtpClientChannelType : IChannel
    {
    }
}
