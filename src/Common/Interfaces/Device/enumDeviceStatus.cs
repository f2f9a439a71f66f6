/*
 * Device status from IIVSDevice.StatusEnum: running, configuration or error.
 */
namespace Common.Interfaces.Device
{
    public enum enumDeviceStatus
    {
        Running,
        Configuration,
        Error
    }
}
