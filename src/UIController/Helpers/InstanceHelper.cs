using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects;

namespace UIController.Helpers
{
    /// <summary>
    /// Helper class to create an instance of a domain class
    /// </summary>
    public class InstanceHelper
    {
        #region Singleton

        private static InstanceHelper _instance;
        /// <summary>
        /// Lazily created on first access without locking, so this is meant for the UI thread only.
        /// </summary>
        public static InstanceHelper Current => _instance ?? (_instance = new InstanceHelper());

        #endregion

        #region Implement Interfaces

        /// <summary>
        /// Returns a new, empty result object on every read, never a shared one.
        /// </summary>
        public IImageAndToolResult ImageAndToolResult => new ImageAndToolResults();

        #endregion
    }
}
