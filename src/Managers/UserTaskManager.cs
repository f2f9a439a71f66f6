/*
 * Tracks the current user, the session type and the user device by following change events from
 * UserManager and SynchronizationManager, and after each change recomputes whether a reset is
 * needed. While that flag is set, CanExecuteUserCommand refuses every command, and setting the
 * flag to true raises WaitReset. Reset clears the flag until the next change recomputes it. All
 * state is read and written under a lock on this instance.
 */
namespace Managers
{
    using ApplicationDiagnostics;

    using BaseInterfaces;
    using BaseInterfaces.Enums;

    using Common.Enums;
    using Common.Interfaces.Device;

    using DomainObjects.Devices;

    using System;
    using Utilities;

    /// <summary>
    /// Represent the user task manager 
    /// </summary>
    public class UserTaskManager
    {
        /// <summary>
        /// Raised each time NeedReset is assigned true, including when it was already true, and run
        /// while the lock is held.
        /// </summary>
        public event Action WaitReset;

        private UserManager _userManager;

        private Diagnostics _diagnostics;

        private SynchronizationManager _synchronizationManager;

        private ConnectionModes? SessionType { get; set; }

        private IUser CurrentUser { get; set; }

        private IIVSDevice UserDevice { get; set; }
        
        //Need reset indicate if application needs reset
        private bool _needReset;

        internal UserTaskManager(
            UserManager userManager,
            SynchronizationManager synchronizationManager,
            Diagnostics diagnostics)
        {
            _userManager = userManager;

            _diagnostics = diagnostics;

            _userManager.CurrentUserChanged += OnCurrentUserChanged;

            _synchronizationManager = synchronizationManager;

            _synchronizationManager.SessionTypeChanged += OnSessionTypeChanged;

            _synchronizationManager.UserDeviceChanged += OnUserDeviceChanged;

            this.NeedReset = false;

            //// At this stage user has not been initialised and hence cannot evaluate condition.
        }

        /// <summary>
        /// Clears the flag without re-evaluating state and never raises WaitReset; it always
        /// returns true.
        /// </summary>
        public bool Reset()
        {
            lock (this)
            {
                this.NeedReset = false;

                return true;
            }
        }

        /// <summary>
        /// Checks a candidate user against the current device and session type without changing any
        /// state; e.g. with the device's environment-change session active, a Monitor user gives
        /// false.
        /// </summary>
        public bool CanChangeToUserWithoutReset(IUser newUser)
        {
            lock (this)
            {
                var res = this.evaluateNeedReset(newUser, this.UserDevice, this.SessionType);

                return !res;
            }
        }

        /// <summary>
        /// Checks run in order: pending reset, then no current user, then the user level check by
        /// UserManager against the command's RequiredUserLevel; any failing check returns false.
        /// </summary>
        internal bool CanExecuteUserCommand(BaseUserCommand nextCommand)
        {
            lock (this)
            {
                if (this.NeedReset)
                {
                    return false;
                }

                if (this.CurrentUser == null)
                {
                    return false;
                }

                if (!_userManager.CanExecuteUserTask(this.CurrentUser, nextCommand.RequiredUserLevel))
                {
                    return false;
                }

                return true;
            }
        }

        private void OnCurrentUserChanged(IUser obj)
        {
            lock (this)
            {
                this.CurrentUser = obj;

                this.NeedReset = this.evaluateNeedReset(obj, this.UserDevice, this.SessionType);
            }
        }

        private void OnSessionTypeChanged(ConnectionModes? obj)
        {
            lock (this)
            {
                this.SessionType = obj;

                this.NeedReset = this.evaluateNeedReset(this.CurrentUser, this.UserDevice, obj);
            }
        }

        /// <summary>
        /// Subscribed only on the current IVSDevice; the argument is ignored, and the stored user,
        /// device and session type are re-evaluated.
        /// </summary>
        private void OnEnvironmentChangeSessionActiveChanged( IEnvironmentBase obj)
        {
            lock(this)
            {
                this.NeedReset = this.evaluateNeedReset(this.CurrentUser, this.UserDevice, this.SessionType);
            }
        }

        /// <summary>
        /// OnUserDeviceChanged
        /// </summary>
        /// <param name="obj"></param>
        private void OnUserDeviceChanged(IIVSDevice obj)
        {
            lock (this)
            {
                // The old device is unsubscribed before it is replaced, so session changes on a
                // previous device no longer affect the flag.
                if (this.UserDevice != null)
                {
                    (this.UserDevice as IVSDevice).DeviceEnvironmentChangeSessionActiveChanged -= this.OnEnvironmentChangeSessionActiveChanged;
                }

                this.UserDevice = obj;

                if (obj != null)
                {
                    (this.UserDevice as IVSDevice).DeviceEnvironmentChangeSessionActiveChanged += this.OnEnvironmentChangeSessionActiveChanged;
                }

                this.NeedReset = this.evaluateNeedReset(this.CurrentUser, obj, this.SessionType);
            }
        }

        /// <summary>
        /// Evaluate need reset
        /// </summary>
        /// <param name="user"></param>
        /// <param name="userDevice"></param>
        /// <param name="deviceSessionType"></param>
        /// <returns></returns>
        private bool evaluateNeedReset(
            IUser user,
            IIVSDevice userDevice,
            ConnectionModes? deviceSessionType)
        {
            // A reset is needed only when both a user and a device are known, the device's
            // environment-change session is active, and the user is Monitor or InstallerBasic;
            // every other case gives false.
            if (userDevice == null || user == null)
            {
                return false;
            }

            if ((userDevice as IVSDevice).DeviceEnvironmentChangeSessionActive)
            {
                if (user.Type == UserClassTypesEnum.Monitor || user.Type == UserClassTypesEnum.InstallerBasic)
                {
                    return true;
                }
            }

            return false;
        }

        private bool NeedReset
        {
            get
            {
                return this._needReset;
            }

            set
            {
                this._needReset = value;

                if (value)
                {
                    DelegatesUtilities.InvokeSyncOnInvocationList(this.WaitReset);
                }
            }
        }
    }
}
