/*
 * Device position passed to PackTrackStartCalibration and reported back in the calibration info.
 */
namespace Managers.PackTrack
{
    public enum PackTrackDevicePositionEnum
    {
        Top,
        Left,
        Bottom,
        Right
    }
}
