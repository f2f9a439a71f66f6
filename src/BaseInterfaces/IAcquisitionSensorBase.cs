/*
 * Reports sensor width and height, each with an accompanying step value.
 */
namespace BaseInterfaces
{
    public interface IAcquisitionSensorBase
    {
        int Width { get; }
        int WidthStep { get; }
        int Height { get; }
        int HeightStep { get; }
    }
}
