/*
 * Assembly-internal exception carrying a failure message supplied by the caller.
 */
namespace Managers.Exceptions
{
    class GenericFailureException:ManagersException
    {
        internal GenericFailureException(string message) : base(message)
        {
        }
    }
}
