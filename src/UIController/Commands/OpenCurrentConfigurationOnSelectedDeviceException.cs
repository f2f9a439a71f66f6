/*
 * Exception type with only the parameterless base Exception constructor.
 */
using System;

namespace UIController.Commands
{
    public class OpenCurrentConfigurationOnSelectedDeviceException:Exception
    {
        public OpenCurrentConfigurationOnSelectedDeviceException()
           : base()
        {
        }

    }
}
