/*
 * Opens the device environment configuration popup as a dialog, and is disabled whenever
 * CurrentSlaveDevice is set.
 */
using Common.Interfaces.Device;
using Managers;
using Managers.Commands;
using UIController.Base;
using UIController.WindowsInterfaces;

namespace UIController.Commands.Menu.Device
{
    public class EnvironmentSettingsCommand : EnvironmentChangeCommand
    {
        public EnvironmentSettingsCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override bool customCanExecute(object parameter)
        {
            // The slave-device check runs first, so the base conditions are consulted only when no
            // slave device is set.
            if (CurrentSlaveDevice != null)
            {
                return false;
            }

            return base.customCanExecute(parameter);
        }

        protected override void concreteClassCustomDispose()
        {
        }

        protected override void customExecute(object parameter)
        {
            // Unlike ConnectCommand, this does not call base.customExecute, and the dialog gets a
            // null argument.
            WindowManager.Instance.ShowAsDialog(typeof(IDeviceEnvirnmentConfigurationPopup), null);
        }

        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }
    }
}
