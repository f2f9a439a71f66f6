using System;
using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Region of interest of a cropping region.
    /// </summary>
    public interface ICrRoiType : IDomainObject, IRoi, IDisposable
    {
        IAcquisitionSensorBase AcquisitionSensor { get; set; }
        ISizeType Size { get; }
        event EventHandler RoiChange;
        void Initialize(IAcquisitionSensorBase acquisitionSensor);
        void SizeChanged();
    }
}
