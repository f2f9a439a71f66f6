/*
 * Device job list entry with a name and temporary, default and compliance flags.
 */
using System;

namespace Common.Interfaces.Device
{
    public interface IJobListItem : IEquatable<IJobListItem>
    {
        string Name { get; }
        bool IsTemporary { get; }
        bool IsDefault { get; }
        bool IsDeviceCompliant { get; }
    }
}
