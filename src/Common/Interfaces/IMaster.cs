/*
 * Master device view listing its cluster slaves and the cluster network type.
 */
using System.Collections.Generic;
using Common.Interfaces.Device;

namespace Common.Interfaces
{
    public interface IMaster : IModel
    {
        IList<IIVSSlave> ClusterSlaves { get; }
        string ClusterNetworkType { get; }
    }
}
