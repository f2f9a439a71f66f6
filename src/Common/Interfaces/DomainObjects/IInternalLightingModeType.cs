using BaseInterfaces;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal lighting mode of the hardware.
    /// </summary>
    public interface IInternalLightingModeType : IInternalLightingMode
    {
    }
}
