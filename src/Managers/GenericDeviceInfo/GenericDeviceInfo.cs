/*
 * Every property is a plain read-write value with no checks or defaults beyond the language's.
 * Whoever fills it from the device therefore decides what an unset field looks like: null for the
 * strings, false for IsSimulator, and zero for the enums.
 */
using Common.Interfaces.Device;
using NetworkServer.Thrift;

namespace Managers.GenericDeviceInfo
{
    /// <summary>
    /// Identity, versions and cluster role of one device, as the device reports them.
    /// </summary>
    public class GenericDeviceInfo : IGenericDeviceInfo
    {
        public string Name { get; set; }
        public string Family { get; set; }
        public bool IsSimulator { get; set; }
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public string SoftwareVersion { get; set; }
        public string BootVersion { get; set; }
        public string RecoveryVersion { get; set; }
        public string LoaderVersion { get; set; }
        public string JobSchemaVersion { get; set; }

        public enumDeviceStatus Status { get; set; }
        public enumStartUpResult StartUpResult { get; set; }

        public ClusterRoleEnum Role { get; set; }
        /// <summary>
        /// VlVersion and MvlVersion are kept as plain strings like the other versions, and nothing
        /// here parses or compares them.
        /// </summary>
        public string VlVersion { get; set; }
        public string MvlVersion { get; set; }

        public ClusterMode ClusterMode { get; set; }
    }
}
