/*
 * Base for commands that need InstallerExpert level, an open Configuration session and a current
 * synchronization job. The constructor reads the session type from the device and the job from the
 * synchronization manager, then subscribes to both change events so the cached values stay
 * current. Each handler stores the new value and raises CanExecuteChanged. customDispose removes
 * both subscriptions.
 */
namespace Managers
{
    using global::BaseInterfaces;
    using global::BaseInterfaces.Enums;
    using global::Common.Enums;
    using global::Common.Interfaces;
    using global::Common.Interfaces.Device;

    public abstract class ConfigurationSessionCommand : Commands.UserOnDeviceCommand
    {
        protected ConfigurationSessionCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
            // Without a device the session type stays null, which keeps the command disabled until
            // SessionTypeChanged reports Configuration.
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

        private void OnCurrentUserJobModelChanged(IJobBase obj)
        {
            this.SyncrhonizationManagerJob = obj;
            this.fireCanExecuteChangedEvent();
        }

        protected override bool customCanExecute(object parameter)
        {
            if (!base.customCanExecute(parameter))
            {
                return false;
            }

            // Example after the base check: a Configuration session with a job gives true; a
            // Monitor session, a null session or a null job each give false.
            return this.SessionType == ConnectionModes.Configuration && this.SessionType != null && this.SyncrhonizationManagerJob != null;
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

        private ConnectionModes? SessionType { get; set; }

        public override UserClassTypesEnum RequiredUserLevel
        {
            get
            {
                return UserClassTypesEnum.InstallerExpert;
            }
        }

        private IJobBase SyncrhonizationManagerJob { get; set; }
    }
}
