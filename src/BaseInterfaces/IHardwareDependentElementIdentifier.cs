/*
 * Identifies a hardware-dependent element by physical ID and element type, with equality.
 */
using System;

namespace BaseInterfaces
{
    public interface IHardwareDependentElementIdentifier : IEquatable<IHardwareDependentElementIdentifier>
    {
        string PhysicalID { get; }
        Type ElementType { get; }
    }
}
