/*
 * Exception signalling that a device operation timed out.
 */
namespace Managers.Exceptions
{
    public class DeviceTimeoutException : ManagersException
    {
        public DeviceTimeoutException()
        {
        }
    }
}
