/*
 * User classes used as IUser.Type and as keys of IUserVisibilityItem dictionaries.
 */
namespace BaseInterfaces.Enums
{
    public enum UserClassTypesEnum
    {
        InstallerBasic = 0,
        InstallerExpert,
        Monitor
    }
}
