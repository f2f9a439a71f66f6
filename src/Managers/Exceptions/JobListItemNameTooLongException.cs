using Common.Interfaces.DomainObjects;

namespace Managers.Exceptions
{
    /// <summary>
    /// When job cannot be loaded because its name is too long.
    /// </summary>
    public class JobListItemNameTooLongException : ManagersException
    {
        /// <summary>
        /// Default ctor uses default constructor of parent
        /// </summary>
        public JobListItemNameTooLongException() { }


    }


}
