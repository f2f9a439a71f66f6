/*
 * Three operating mode kinds: trigger, phase and pack track.
 */
namespace Common.Enums
{
    public enum EnumOpModeType
    {
        TriggerMode,
        PhaseMode,
        PackTrackMode
    }
}
