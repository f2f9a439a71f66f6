using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Configurations of the devices of a cluster.
    /// </summary>
    public interface IClusterArrayType
    {
        ISerializableObservableCollection<INetworkDeviceType> ClusterConfigurations { get; }
    }
}
