/*
 * Exception for an IP change that could not be made; only this assembly can create it.
 */
namespace Managers.Exceptions
{
    public class CannotChangeDeviceIPException : ManagersException
    {
        internal CannotChangeDeviceIPException()
        {
        }
    }
}
