/*
 * Exception signalling that a transport could not be opened.
 */
namespace Managers.Exceptions
{
    public class CannotOpenTranportException : ManagersException
    {
        public CannotOpenTranportException()
        {
        }
    }
}
