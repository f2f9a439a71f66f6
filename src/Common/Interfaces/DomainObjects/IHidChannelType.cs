namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// HID channel.
    /// </summary>
    public interface IHidChannelType : IChannel
    {
    }
}
