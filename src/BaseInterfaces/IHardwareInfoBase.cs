/*
 * Device hardware description parsed from a stream: acquisition sensor, lens type, lighting modes,
 * allowed gain and baud rate values, and hardware-dependent element identifiers.
 */
using System;
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces;
using BaseInterfaces.Enums;
using System.Collections.Concurrent;

namespace BaseInterfaces
{
    public interface IHardwareInfoBase : IParsable, IDomainObjectBase
    {
        ISet<IHardwareDependentElementIdentifier> HardwareDependentElementsIdentifiers { get; }
        IAcquisitionSensorBase AcquisitionSensor { get; }
        EnumLensType LensType { get; }
        /// <summary>
        /// Keys are group numbers, each mapped to a list of chain numbers.
        /// </summary>
        IDictionary<int, IList<int>> GroupAndChains { get; }
        IList<IInternalLightingMode> InternalLightingModes { get; }
        IList<int> AllowedGainIncreasingValues { get; }
        /// <summary>
        /// Unlike the other allowed-value lists, baud rates are looked up per physical ID.
        /// </summary>
        IList<int> AllowedBaudRateValues(string physicalId);
    }
}
