/*
 * Cluster setup: role, identifier and expected slaves; the read-only role changes only through
 * SetDeviceRole.
 */
using System.Collections.Generic;
using Common.Interfaces;
using BaseInterfaces.Enums;

namespace BaseInterfaces
{
    public interface IClusterBase
    {
        EnumDeviceRole DeviceRole { get; }
        IClusterIdentifier ClusterIdentifier { get; }
        IList<IExpectedSlave> ExpectedSlaves { get; }
        void SetDeviceRole(EnumDeviceRole r);
    }
}
