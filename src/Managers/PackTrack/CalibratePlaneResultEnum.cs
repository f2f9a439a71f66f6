/*
 * Outcome of calibrating one plane; PartiallyCalibrated and CalibrationCompleted separate an
 * unfinished calibration from a finished one.
 */
namespace Managers.PackTrack
{
    public enum CalibratePlaneResultEnum
    {
        Failed,
        PositionMissing,
        PatternNotFound,
        PartiallyCalibrated,
        CalibrationCompleted
    }
}
