namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Ethernet ip channel of the job model.
    /// </summary>
    public interface IEthernetIpChannelType
    {
    }
}
