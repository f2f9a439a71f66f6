/*
 * Severity for popups, implicitly 0 to 2; an unset value reads as Information.
 */
namespace Common.Enums
{
    public enum PopupInformationLevels
    {
        Information,
        Warning,
        Error
    }
}
