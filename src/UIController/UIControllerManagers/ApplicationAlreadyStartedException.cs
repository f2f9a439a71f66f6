/*
 * A parameterless exception type that adds no members of its own to the base Exception.
 */
using System;

namespace UIController.UIControllerManagers
{
    #region APPLICATIONALREADYSTARTEDEXCEPTION
    
    public class ApplicationAlreadyStartedException : Exception
    {
        public ApplicationAlreadyStartedException() { }
    }
    
    #endregion
}
