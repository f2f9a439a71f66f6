using System;

namespace Managers
{
    /// <summary>
    /// Exception - user not allowed
    /// </summary>
    public class UserNotAllowedException : ApplicationException
    {
        /// <summary>
        /// Carries no message, so the type alone signals that the current user failed the class
        /// check.
        /// </summary>
        public UserNotAllowedException() : base() { }
    }
}
