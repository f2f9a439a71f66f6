/*
 * Roles accepted by IClusterBase.SetDeviceRole and reported by its DeviceRole.
 */
namespace BaseInterfaces.Enums
{
    public enum EnumDeviceRole
    {
        Standalone,
        Master,
        Slave,
    }
}
