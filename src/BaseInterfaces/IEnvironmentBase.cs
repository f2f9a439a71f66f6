using System;
using Common.Enums;
using Common.Interfaces;
using BaseInterfaces.Enums;

namespace BaseInterfaces
{
    /// <summary>
    /// Inside this data there are all environment data residing in the
    /// device vision session.
    /// </summary>
    public interface IEnvironmentBase : ISerializable, IParsable, IDomainObjectBase
    {
        /// <summary>
        /// Environment data held in the device session, both parsable and serializable.
        /// </summary>
        int KeepAliveTimeoutMs { get; }
        IClusterBase Cluster { get; }
        string StartupJobName { get; }
        /// <summary>
        /// Setters are methods because the matching properties are read-only.
        /// </summary>
        void SetStartupJobName(string name);
        void SetPpi(int ppi);
    }
}
