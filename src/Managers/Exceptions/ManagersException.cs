/*
 * Common base of the manager exceptions, built on ApplicationException; the parameterless
 * constructor passes an empty message.
 */
namespace Managers.Exceptions
{
    using System;

    public class ManagersException : ApplicationException
    {
        internal ManagersException()
            : base(string.Empty)
        {
        }

        internal ManagersException(string s)
            : base(s)
        {
        }
    }
}
