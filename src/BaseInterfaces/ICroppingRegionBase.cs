/*
 * Image region whose read-only position and size change only through Relocate and Resize; it also
 * carries gain and exposure parameters.
 */
using Common.Interfaces.DomainObjects;

namespace BaseInterfaces
{
    public interface ICroppingRegionBase
    {
        int X { get; }
        int Y { get; }
        int Width { get; }
        int Height { get; }
        void Relocate(int x, int y);
        void Resize(int width, int height);
        IParam<int> GainIncreasing { get; }
        IParam<int> ExposureTime { get; }
    }
}
