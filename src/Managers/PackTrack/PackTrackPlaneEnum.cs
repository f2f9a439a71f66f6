/*
 * Selects which of the two calibration planes a PackTrack call works on.
 */
namespace Managers.PackTrack
{
    public enum PackTrackPlaneEnum
    {
        Near,
        Far
    }
}
