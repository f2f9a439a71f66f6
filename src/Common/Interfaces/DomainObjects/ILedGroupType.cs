using System.Collections.Generic;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// LED group of the hardware.
    /// </summary>
    public interface ILedGroupType
    {
        IList<int> LedChains { get; }
        int ValueAttribute { get; }
    }
}
