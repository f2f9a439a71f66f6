namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Ethernet settings of the device.
    /// </summary>
    public interface IEthernetSettingsType
    {
        string IpAddress { get; }
        int KeepAliveTimeout { get; }
        string SubnetMaskAddress { get; }
    }
}
