/*
 * Lighting mode with an exposure time range and a settable value attribute.
 */
namespace BaseInterfaces
{
    public interface IInternalLightingMode : IValueAttributeOwner
    {
        int MaximumExposureTime { get; }
        int MinimumExposureTime { get; }
    }
}
