/*
 * Gates a device command on two cached values, the session type and the current job, on top of the
 * device checks of BaseUserOnDeviceCommand. The constructor seeds both values from the device and
 * SynchronizationManager, then subscribes to their change events. Each handler stores the new
 * value and raises a can-execute change so bound controls query availability again. customDispose
 * removes both subscriptions after the base removes its own.
 */
using System;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces.Device;
using DomainObjects.Devices;

namespace Managers.Commands
{
    /// <summary>
    /// Requires a known session type of any kind and a current job, at Monitoring level, without
    /// the idle-mode rules of UserOnDeviceCommand.
    /// </summary>
    public abstract class MonitorOrConfigurationSessionCommand : BaseUserOnDeviceCommand
    {
        #region Constructor
        protected MonitorOrConfigurationSessionCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
            // Keep track of the current operation mode of the content application
            if (currentDevice != null)
            {
                // Seeding the value here makes availability right at once, before any
                // SessionTypeChanged event arrives.
                this.SessionType = (currentDevice as IVSDevice).SessionType;
            }
            else
            {
                this.SessionType = null;
            }

            // Keep track of the current job for the device
            this.SyncrhonizationManagerJob = this._managers.SynchronizationManager.CurrentJob;

            this._managers.SynchronizationManager.SessionTypeChanged += new Action<ConnectionModes?>(this.OnSessionTypeChanged);
            this._managers.SynchronizationManager.CurrentUserJobModelChanged += new Action<IJobBase>(this.OnCurrentUserJobModelChanged);
        }
        #endregion
        #region Overrides of UserOnDeviceCommand
        protected override bool customCanExecute(object parameter)
        {
            if (!base.customCanExecute(parameter))
            {
                return false;
            }

            // Any known session type passes, Monitor and Configuration alike; only a null type or
            // a null job disables the command. The base checks run first, so a missing device
            // fails before these are reached.
            return this.SessionType.HasValue && this.SyncrhonizationManagerJob != null ;
        }
        #endregion

        #region Event Handlers
        private void OnSessionTypeChanged(ConnectionModes? obj)
        {
            this.SessionType = obj;
            this.fireCanExecuteChangedEvent();
        }
        #endregion
        #region Overrides of Dispose
        protected override void customDispose()
        {
            // Call the Base class
            base.customDispose();

            // Remove the handler to avoid leaks
            this._managers.SynchronizationManager.SessionTypeChanged -= new Action<ConnectionModes?>(this.OnSessionTypeChanged);
            // Removing a new delegate instance works because delegates compare equal by target and
            // method, so this drops the handler added in the constructor.
            this._managers.SynchronizationManager.CurrentUserJobModelChanged -= new Action<IJobBase>(this.OnCurrentUserJobModelChanged);

        }

        private void OnCurrentUserJobModelChanged(IJobBase obj)
        {
            this.SyncrhonizationManagerJob = obj;
            this.fireCanExecuteChangedEvent();
        }
        #endregion


        #region Properties
        private ConnectionModes? SessionType { get; set; }

        private IJobBase SyncrhonizationManagerJob { get; set; }

        #endregion

        #region Overrides of BaseUserCommand
        public override UserClassTypesEnum RequiredUserLevel
        {
            get
            {
				return UserClassTypesEnum.Monitor;
            }
        }
        #endregion
    }
}
