namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// EtherNet/IP fieldbus channel.
    /// </summary>
    public interface IEthernetIpChannelType : IFieldbus
    {
    }
}
