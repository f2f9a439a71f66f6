/*
 * Outcome of mapping a pixel to a plane; NotCalibrated is kept apart from a general failure.
 */
namespace Managers.PackTrack
{
    public enum PixelToPlaneCoordinatesResultEnum
    {
        Failed,
        NotCalibrated,
        Ok
    }
}
