/*
 * Opens the connect-to window as a dialog and is enabled only while no device is current. It
 * listens for device changes from the SynchronizationManager so that its enabled state follows the
 * selected device.
 */
using Common.Interfaces.Device;
using Managers;
using Managers.Commands;
using UIController.Base;
using UIController.WindowsInterfaces;

namespace UIController.Commands.Menu.Device
{
    public class ConnectCommand : BaseCommand
    {
        public ConnectCommand(IIVSDevice currentDevice)
        {
            CurrentDevice = currentDevice;

            // Subscribed here and removed in concreteClassCustomDispose; without that removal, the
            // manager's event would keep holding a reference to this command.
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceChanged += OnUserDeviceChanged;
        }

        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        private void OnUserDeviceChanged(IIVSDevice obj)
        {
            CurrentDevice = obj;
            // Raising this makes bound controls query customCanExecute again after the device
            // changes.
            fireCanExecuteChangedEvent();
        }

        protected override void customExecute(object parameter)
        {
            base.customExecute(parameter);

            WindowManager.Instance.ShowAsDialog(typeof(IConnectToWindow));
        }

        protected override bool customCanExecute(object parameter)
        {
            if (!base.customCanExecute(parameter))
            {
                return false;
            }

            // Enabled only when the base checks pass and no device is current, for example after
            // the event reports null.
            return CurrentDevice == null;
        }

        protected override void customDispose()
        {
            base.customDispose();
        }

        protected override void concreteClassCustomDispose()
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceChanged -= OnUserDeviceChanged;
        }

        private IIVSDevice CurrentDevice { get; set; }
    }
}
