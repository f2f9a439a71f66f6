/*
 * Identifies a cluster by one net address string, with equality, hashing and text form all derived
 * from that single value.
 */
namespace DomainObjects.Devices
{
    using System;

    using Common.Enums;
    using Common.Interfaces;
    using Common.Interfaces.DomainObjects;
    using Managers.Devices;

    using IClusterIdentifier = Common.Interfaces.IClusterIdentifier;

    internal class ClusterIdentifier : Common.Interfaces.IClusterIdentifier, IEquatable<Common.Interfaces.IClusterIdentifier>
    {
        public ClusterIdentifier(string clusterReadingPointNetAddress)
        {
            this.ClusterReadingPointNetAddress = clusterReadingPointNetAddress;
        }

        public string ClusterReadingPointNetAddress { get; set; }

        #region Implementation of IEquatable<IClusterIdentifier>

        public bool Equals(IClusterIdentifier ci)
        {
            // Routes to the object overload, so an IClusterIdentifier of any other class compares
            // unequal even with the same address.
            return this.Equals((object)ci);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ClusterIdentifier))
            {
                return false;
            }

            return (obj as ClusterIdentifier).ClusterReadingPointNetAddress == this.ClusterReadingPointNetAddress;
        }

        public override int GetHashCode()
        {
            // Null addresses hash to 0 and compare equal; changing the address of a key held in a
            // hashed collection changes its hash.
            return this.ClusterReadingPointNetAddress == null ? 0 : this.ClusterReadingPointNetAddress.GetHashCode();
        }

        public override string ToString()
        {
            return "ClusterReadingPointNetAddress:" + this.ClusterReadingPointNetAddress;
        }

        #endregion
    }
}
