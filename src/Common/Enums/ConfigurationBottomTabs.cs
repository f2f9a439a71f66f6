/*
 * Bottom tab codes for configuration mode, 0 to 5; None is 5, so default(ConfigurationBottomTabs)
 * is Events.
 */
namespace Common.Enums
{
    public enum ConfigurationBottomTabs
    {
        Events = 0,
        Results = 1,
        LocalDb = 2,
        Console = 3,
        Focus = 4,
        None = 5,
    }
}
