/*
 * Device environment popup contract: only a DataContext and a Closed event, so showing it is
 * outside this contract.
 */
using System;

namespace UIController.WindowsInterfaces
{
    public interface IDeviceEnvirnmentConfigurationPopup
    {
        object DataContext { get; set; }

        event EventHandler Closed;
    }
}
