using System;
using System.Collections.Generic;
using System.Linq;
using Common.Interfaces;
using Common.Interfaces.Device;

namespace Managers.Devices
{
    /// <summary>
    /// Information of Master from a Master Perspective
    /// </summary>
    class IVSMaster : IMaster
    {
        private IList<IIVSSlave> _clusterSlaves;

        /// <summary>
        /// Initializes a new instance of the IVSMaster class
        /// </summary>
        public IVSMaster()
        {
            this.ClusterSlaves = new List<IIVSSlave>();
        }        

 

        /// <summary>
        /// Gets or sets slaves
        /// </summary>
        public IList<IIVSSlave> ClusterSlaves
        {
            get
            {
                // A copy is returned, so adding to or removing from the returned list never
                // changes the master; the setter must be used to replace the slaves.
                return new List<IIVSSlave>(this._clusterSlaves);
            }
            internal set
            {
                this._clusterSlaves = value;
            }
        }
        /// <summary>
        /// Gets or sets Master network type (wireless or ethernet). #423
        /// </summary>
        public string ClusterNetworkType { get; set; }
        /// <summary>
        /// Gets slave information given its identifier
        /// </summary>
        /// <param name="slaveIdentifier"></param>
        /// <returns></returns>
        internal IVSSlave GetSlave(Common.Interfaces.IClusterIdentifier slaveIdentifier)
        {
            foreach(IVSSlave slave in this.ClusterSlaves)
            {
                // Matches on cluster identifier equality and returns the first match, or null if
                // none matches. Each slave's Theorical identifier must be set or this throws.
                if (((IEquatable<Common.Interfaces.IClusterIdentifier>)slave.Theorical.ClusterIdentifier).Equals(slaveIdentifier))
                    return slave;
            }
            return null;
        }
    }
}
