/*
 * Left tabs for monitor mode; None is 0, so an unset value selects nothing.
 */
namespace Common.Enums
{
    public enum MonitorLeftTabs
    {
        None = 0,
        Statistics = 1,
        Diagnostics = 2,
        Job = 3,
    }
}
