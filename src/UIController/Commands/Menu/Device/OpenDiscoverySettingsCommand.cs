/*
 * Opens the ethernet settings popup for the discovered device passed as the command parameter and,
 * once the popup is confirmed, sends the window manager back to startup. A parameter that is not
 * an IEthernetDevice is logged as an error and ignored, and a cancelled popup changes nothing.
 */
using System;
using System.Windows.Input;
using Common.Interfaces;
using UIController.Base;
using UIController.WindowsInterfaces;

namespace UIController.Commands.Menu.Device
{
    /// <summary>
    /// Define the command opening the ethernet settings of a discovered device.
    /// </summary>
    public class OpenDiscoverySettingsCommand : ICommand
    {
        #region ICommand Interface Implementation

        public void Execute(object parameter)
        {            
            var selectedDevice = parameter as IEthernetDevice;
            if (selectedDevice == null)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Selected device does not exist.");

                return;
            }

            // The device is passed inside an object array, and the popup's validation result alone
            // decides whether the startup navigation runs.
            var settingsDialogHasBeenValidated = WindowManager.Instance.ShowAsDialog(typeof(IEthernetSettingsConfigurationPopup), new object[] { selectedDevice });
            if (!settingsDialogHasBeenValidated)
            {
                return;
            }

            try
            {
                WindowManager.Instance.GoToStartup(true);
            }
            catch (Exception exc)
            {
                // A failure while going back to startup is logged here rather than rethrown.
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, exc.ToString());
            }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged = delegate { };

        #endregion        
    }
}
