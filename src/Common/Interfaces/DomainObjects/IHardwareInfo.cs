using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Hardware information of the device.
    /// </summary>
    public interface IHardwareInfo : IHardwareInfoBase
    {
    }
}
