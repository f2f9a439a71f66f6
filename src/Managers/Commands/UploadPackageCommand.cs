/*
 * Base for firmware package upload commands that need InstallerExpert level and a target device
 * that is not a simulator. The target starts as the constructor's device and is replaced whenever
 * the synchronization manager raises UserDeviceForFirmwareUpdateChanged; customDispose removes
 * that subscription.
 */
namespace Managers.Commands
{
    using global::BaseInterfaces.Enums;
    using global::Common.Interfaces;
    using global::Common.Interfaces.Device;

    public abstract class UploadPackageCommand : OutOfSessionOrConfigurationSessionCommand
    {
        public override UserClassTypesEnum RequiredUserLevel
        {
            get
            {
                return UserClassTypesEnum.InstallerExpert;
            }
        }

        protected override bool customCanExecute(object parameter)
        {
            // The simulator test runs before the base check, so a simulator target is rejected
            // whatever session state the base reports.
            if (this.UserDeviceForFirmwareUpdate != null && this.UserDeviceForFirmwareUpdate.IsSimulator)
            {
                return false;
            }

            if (!base.customCanExecute(parameter))
            {
                return false;
            }

            return this.UserDeviceForFirmwareUpdate != null;
        }

        protected UploadPackageCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
            this.UserDeviceForFirmwareUpdate = currentDevice;
            this._managers.SynchronizationManager.UserDeviceForFirmwareUpdateChanged += OnUserDeviceForFirmwareUpdateChanged;
        }

        private void OnUserDeviceForFirmwareUpdateChanged(IIVSDevice d)
        {
            this.UserDeviceForFirmwareUpdate = d;
            // CurrentDevice follows the new target as well, and a non-null target has its start-up
            // result marked StartUpOk before listeners re-query CanExecute.
            this.CurrentDevice = d;
            if (d != null)
            {
                (this.CurrentDevice as DomainObjects.Devices.IVSDevice).StartUpResult = enumStartUpResult.StartUpOk;
            }

            this.fireCanExecuteChangedEvent();
        }

        protected override void customDispose()
        {
            base.customDispose();
            this._managers.SynchronizationManager.UserDeviceForFirmwareUpdateChanged -= OnUserDeviceForFirmwareUpdateChanged;
        }

        protected IIVSDevice UserDeviceForFirmwareUpdate { get; set; }
    }
}
