/*
 * Bottom tabs for monitor mode; None is 0, so an unset value means no tab.
 */
namespace Common.Enums
{
    public enum MonitorBottomTabs
    {
        None = 0,
        Results = 1,
        Image = 2,
        Console = 3
    }
}
