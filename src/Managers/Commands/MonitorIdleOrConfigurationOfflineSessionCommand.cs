/*
 * Base for commands that need Monitor user level and become executable once a session type and a
 * current synchronization job are both known. The constructor seeds both values from the device
 * and the synchronization manager, then subscribes to their change events. Each handler stores the
 * new value and raises CanExecuteChanged so bound controls re-query. customDispose removes both
 * subscriptions, so the synchronization manager's events no longer hold a reference to the
 * disposed command.
 */
namespace Managers.Commands
{
    using global::BaseInterfaces;
    using global::BaseInterfaces.Enums;
    using global::Common.Enums;
    using global::Common.Interfaces;
    using global::Common.Interfaces.Device;

    public abstract class MonitorIdleOrConfigurationOfflineSessionCommand : UserOnDeviceCommand
    {
        protected MonitorIdleOrConfigurationOfflineSessionCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
            // A null device leaves the session type unknown, so the command stays disabled until
            // SessionTypeChanged supplies a value.
            if (currentDevice != null)
            {
                this.SessionType = (currentDevice as DomainObjects.Devices.IVSDevice).SessionType;
            }
            else
            {
                this.SessionType = null;
            }

            this.SyncrhonizationManagerJob = this._managers.SynchronizationManager.CurrentJob;
            this._managers.SynchronizationManager.SessionTypeChanged += OnSessionTypeChanged;
            this._managers.SynchronizationManager.CurrentUserJobModelChanged += OnCurrentUserJobModelChanged;
        }

        protected override bool customCanExecute(object parameter)
        {
            if (!base.customCanExecute(parameter))
            {
                return false;
            }

            // Any non-null session type is accepted, whichever mode it is; only a missing session
            // type or a missing job disables the command once the base check passes.
            return this.SessionType != null && this.SyncrhonizationManagerJob != null;
        }

        private void OnSessionTypeChanged(ConnectionModes? obj)
        {
            this.SessionType = obj;
            this.fireCanExecuteChangedEvent();
        }

        protected override void customDispose()
        {
            base.customDispose();
            this._managers.SynchronizationManager.SessionTypeChanged -= OnSessionTypeChanged;
            this._managers.SynchronizationManager.CurrentUserJobModelChanged -= OnCurrentUserJobModelChanged;
        }

        private void OnCurrentUserJobModelChanged(IJobBase obj)
        {
            this.SyncrhonizationManagerJob = obj;
            this.fireCanExecuteChangedEvent();
        }

        public override UserClassTypesEnum RequiredUserLevel
        {
            get
            {
                return UserClassTypesEnum.Monitor;
            }
        }

        private ConnectionModes? SessionType { get; set; }

        private IJobBase SyncrhonizationManagerJob { get; set; }
    }
}
