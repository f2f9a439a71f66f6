/*
 * Exception signalling that a transport could not be closed.
 */
namespace Managers.Exceptions
{
    public class CannotCloseTranportException : ManagersException
    {
        public CannotCloseTranportException()
        {
        }
    }
}
