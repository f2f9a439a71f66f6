/*
 * Cluster identity given by a settable network address, comparable for equality.
 */
using System;

namespace Common.Interfaces
{
    public interface IClusterIdentifier : IEquatable<IClusterIdentifier>
    {
        string ClusterReadingPointNetAddress { get; set; }
    }
}
