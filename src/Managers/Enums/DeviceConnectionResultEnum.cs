/*
 * Outcome of connecting to a device; Ok is fixed at zero, so a default-initialized value reads as
 * success.
 */
namespace Managers.Enums
{
    public enum DeviceConnectionResultEnum
    {
        Ok = 0,
        DeviceOlderThanUI,
        DeviceNewerThanUI,
        JobNewerThanUI,
        Failed,
        ConfiguratorAlreadyConnected,
        MaximumNumberOfClientsReached,
        PPPDisconnected,
        SerialDeviceReset,
        SlaveClusterIdentifierNotFound,
        SlaveNotAvailable
    }
}
