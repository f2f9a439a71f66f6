/*
 * Last stored PackTrack calibration: heights and pack distance in millimetres, plus device
 * position and mirroring.
 */
namespace Managers.PackTrack
{
    public interface IPackTrackCalibrationInfo
    {
        int MinimumHeightMillimeters { get; }
        int MaximumHeightMillimeters { get; }
        int MimimumPackDistanceMillimeters { get; }
        PackTrackDevicePositionEnum DevicePosition { get; }
        bool IsMirrored { get; }    
    }
}
