/*
 * Read-only identity and state of a device: names and version strings, status and startup result,
 * and its cluster role and mode. GenericDeviceInfoSlave returns one of these for a single cluster
 * member, chosen by IClusterIdentifier.
 */
using Common.Interfaces.Device;
using NetworkServer.Thrift;

namespace Managers.GenericDeviceInfo
{
    public interface IGenericDeviceInfo
    {
        string Name { get; }
        string Family { get; }
        bool IsSimulator { get; }
        string ModelName { get; }
        string SerialNumber { get; }
        string SoftwareVersion { get; }
        string BootVersion { get; }
        string RecoveryVersion { get; }
        string LoaderVersion { get; }
        string JobSchemaVersion { get; }

        enumDeviceStatus Status { get; }
        enumStartUpResult StartUpResult { get; }

        ClusterRoleEnum Role { get; }
        string VlVersion { get; }
        string MvlVersion { get; }

        ClusterMode ClusterMode { get; }
    }
}
