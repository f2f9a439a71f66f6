/*
 * Base for device commands that are executable when no session is open or a Monitor session is
 * open. The constructor seeds the session type from the device and subscribes to
 * SessionTypeChanged; the handler updates it and raises CanExecuteChanged, and customDispose
 * unsubscribes.
 */
namespace Managers.Commands
{
    using global::Common.Enums;
    using global::Common.Interfaces.Device;

    public abstract class OutOfSessionOrMonitorSessionCommand : UserOnDeviceCommand
    {
        protected OutOfSessionOrMonitorSessionCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
            if (currentDevice != null)
            {
                this.SessionType = (currentDevice as DomainObjects.Devices.IVSDevice).SessionType;
            }
            else
            {
                this.SessionType = null;
            }

            this._managers.SynchronizationManager.SessionTypeChanged += OnSessionTypeChanged;
        }

        protected override void customDispose()
        {
            base.customDispose();
            this._managers.SynchronizationManager.SessionTypeChanged -= OnSessionTypeChanged;
        }

        protected override bool customCanExecute(object parameter)
        {
            if (!base.customCanExecute(parameter))
            {
                return false;
            }

            // Traced cases after the base check: null gives true, Monitor gives true, and any
            // other mode such as Configuration gives false.
            if (this.SessionType != null)
            {
                return this.SessionType == ConnectionModes.Monitor && this.SessionType != null;
            }

            return true;
        }

        private void OnSessionTypeChanged(ConnectionModes? obj)
        {
            this.SessionType = obj;
            this.fireCanExecuteChangedEvent();
        }

        private ConnectionModes? SessionType { get; set; }
    }
}
