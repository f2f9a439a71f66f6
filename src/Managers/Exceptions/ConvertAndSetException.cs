/*
 * Exception signalling a failed convert-and-set operation.
 */
namespace Managers.Exceptions
{
    public class ConvertAndSetException : ManagersException
    {
        public ConvertAndSetException()
        {
        }
    }
}
