/*
 * Carries a DeviceConnectionResultEnum code that tells handlers why a device connection failed,
 * such as Failed, DeviceOlderThanUI or DeviceNewerThanUI.
 */
namespace Managers.Exceptions
{
    using global::Managers.Enums;

    public class DeviceConnectionException : ManagersException
    {
        public DeviceConnectionException(DeviceConnectionResultEnum cr)
        {
            this.ConnectionResult = cr;
        }

        public DeviceConnectionResultEnum ConnectionResult { get; private set; }
    }
}
