/*
 * Choices for how much a restore of defaults covers.
 */
namespace Managers.Enums
{
    public enum RestoreDefaultsOptionsEnum
    {
        Environment,
        StartupJobOnly,
        FactoryDefaults
    }
}
