/*
 * Cluster settings: the array of device configurations and this device's own, with adding and
 * removing configurations reported as bool.
 */
using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Cluster settings of the environment.
    /// </summary>
    public interface IClusterType
    {
        IClusterArrayType ClusterArray { get; }
        INetworkDeviceType DeviceClusterConfiguration { get; }
        bool AddNewClusterConfiguration();
        bool RemoveClusterConfiguration(IExpectedSlave expectedSlave);
    }
}
