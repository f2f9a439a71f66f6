using Common.Interfaces.Device;
using System.Net;

namespace Common.Interfaces
{
    /// <summary>
    /// Represents all data REALLY needed to contact a Thrift device, basic data and connection settings.
    /// </summary>
    public interface IEthernetDevice : IIVSDevice
    {
        /// <summary>
        /// Network settings as reported by the device.
        /// </summary>
        string PhysicalAddress { get; }
        string Dns2Address { get; }
        string Dns1Address { get; }
        bool DhcpFlag { get; }
        string SubnetMaskAddress { get; }
        string GatewayAddress { get; }
        IPAddress StandaloneAddress { get; }
        /// <summary>
        /// True when the device address lies outside the local network range.
        /// </summary>
        bool OutOfLocalNetworkAddressRange { get; }
    }
}
