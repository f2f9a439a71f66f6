namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// ID-NET channel.
    /// </summary>
    public interface IIdNetChannelType : IChannel
    {
    }
}
