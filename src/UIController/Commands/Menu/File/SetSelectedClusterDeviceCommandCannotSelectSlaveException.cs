using System;

namespace UIController.Commands.Menu.File
{
    /// <summary>
    /// Specialized exception to handle selecting a cluster device in slave state.
    /// </summary>
    public class SetSelectedClusterDeviceCommandCannotSelectSlaveException : Exception
    {
        /// <summary>
        ///  Initializes a new instance of the SetSelectedClusterDeviceCommandCannotSelectSlaveException class.
        /// </summary>
        public SetSelectedClusterDeviceCommandCannotSelectSlaveException()
        {
        }
    }
}
