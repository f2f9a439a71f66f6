/*
 * Device role as reported by IIVSDevice, with the same three names as EnumDeviceRole.
 */
namespace Common.Interfaces.Device
{
    public enum enumDeviceRoleReduced
    {
        Standalone,
        Master,
        Slave,
    }
}
