/*
 * Adds session-type gating on top of the device, mode and user checks of UserOnDeviceCommand. The
 * session type is cached from the device at construction, then kept current through
 * SynchronizationManager.SessionTypeChanged. Each change re-raises CanExecuteChanged.
 */
using System;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces.Device;
using DomainObjects.Devices;

namespace Managers
{
    /// <summary>
    /// Requires InstallerBasic, and also disables the command when a session type other than
    /// Configuration is known. A null session type does not block.
    /// </summary>
    public abstract class OutOfSessionOrConfigurationSessionCommand : Commands.UserOnDeviceCommand
    {
        #region Constructor
        protected OutOfSessionOrConfigurationSessionCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
            // Keep track of the current operation mode of the content application
            if (currentDevice != null)
            {
                // Read from the device only here. Later device changes do not reseed it; only
                // SessionTypeChanged updates it.
                this.SessionType = (currentDevice as IVSDevice).SessionType;
            }
            else
            {
                this.SessionType = null;
            }

            this._managers.SynchronizationManager.SessionTypeChanged += new Action<ConnectionModes?>(this.OnSessionTypeChanged);
        }
        #endregion
        #region Overrides of Dispose
        protected override void customDispose()
        {
            // Call the Base class
            base.customDispose();

            // Remove the handler to avoid leaks
            this._managers.SynchronizationManager.SessionTypeChanged -= new Action<ConnectionModes?>(this.OnSessionTypeChanged);
        }
        #endregion

        #region Overrides of UserOnDeviceCommand

        /// <summary>
        /// All inherited checks must pass before the session type is examined.
        /// </summary>
        protected override bool customCanExecute(object parameter)
        {
            if (!base.customCanExecute(parameter))
            {
                return false;
            }

            // Example: Configuration passes, any other known session type returns false, and null
            // skips this test.
            if (this.SessionType.HasValue)
            {
                if (this.SessionType != ConnectionModes.Configuration || !this.SessionType.HasValue)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Called with null when the session type becomes unknown, which stops this check from
        /// blocking.
        /// </summary>
        private void OnSessionTypeChanged(ConnectionModes? obj)
        {
            this.SessionType = obj;
            this.fireCanExecuteChangedEvent();
        }
        #endregion

        #region Properties

        private ConnectionModes? SessionType { get; set; }

        #endregion

        #region Overrides of BaseUserCommand
        /// <summary>
        /// Subclasses can override this again; EnvironmentChangeCommand lowers it to Monitor.
        /// </summary>
        public override BaseInterfaces.Enums.UserClassTypesEnum RequiredUserLevel
        {
            get
            {
                return BaseInterfaces.Enums.UserClassTypesEnum.InstallerBasic;
            }
        }
        #endregion
    }
}
