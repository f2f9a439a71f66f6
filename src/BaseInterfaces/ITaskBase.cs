/*
 * Task within a job: owns the recipe container and the set of hardware-dependent identifiers,
 * changed through Add and Remove, and switches multidata mode.
 */
using System.Collections.Generic;

namespace BaseInterfaces
{
    public interface ITaskBase
    {
        IAttBase AttBase { get; }
        ISet<IHardwareDependentElementIdentifier> HardwareDependentElementsIdentifiers { get; }
        bool AddHardwareDependentElement(IHardwareDependentElementIdentifier h);
        bool RemoveHardwareDependentElement(IHardwareDependentElementIdentifier h);
        bool SetMultidata();
        bool IsMultidata { get; }
        void FixInputChannelsPassthroughSet(bool withIdNet);
    }
}
