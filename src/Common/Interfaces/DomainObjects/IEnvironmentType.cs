/*
 * Adds a read-only cluster and startup job name to the base environment and domain-object
 * contracts.
 */
using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Device environment settings.
    /// </summary>
    public interface IEnvironmentType : IEnvironmentBase, IDomainObject
    {
        IClusterBase Cluster { get; }
        string StartupJobName { get; }
    }
}
