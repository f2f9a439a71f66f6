using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Device of the cluster network.
    /// </summary>
    public interface INetworkDeviceType : IClusterIdentifier, IExpectedSlave
    {
        string ClusterReadingPointNetAddress { get; }
    }
}
