/*
 * Runs a cluster configuration flow on the UI thread. When the device is not already master, the
 * user must first confirm that it will become master. Any open session is then closed and the same
 * device is reselected, and a configuration session is started. If the user confirmed, the device
 * role is switched to master and the returned information goes to the job information helper. The
 * view then moves from job selection to cluster network setup, and _changeRoleToMaster carries the
 * user's answer from the popup step to the role-change step within one run.
 */
using System;
using Managers.Commands;
using Common.Interfaces.Device;
using UIController.Base;
using System.Windows;
using Managers;
using UIController.WindowsInterfaces;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using UIController.Helpers;
using Managers.Enums;
using Managers.Exceptions;

namespace UIController.Commands
{
    public class ClusterConfigurationCommand : EnvironmentChangeCommand
    {
        /// <summary>
        /// True once the user has agreed that a non-master device should become master.
        /// </summary>
        private bool _changeRoleToMaster;

        public ClusterConfigurationCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            // All work, including popups and view changes, is marshalled synchronously onto the
            // WPF dispatcher, so the caller waits until the flow finishes or returns early.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Verbose, "Enter.");
                
                // Cleared first so that a value left from an earlier run cannot trigger a role
                // change when the device is already master.
                _changeRoleToMaster = false;

                // Display popup if not already master.
                if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsMaster)
                {
                    // A slave gets an OK/Cancel warning and a standalone device gets a Yes/No
                    // question; cancelling either returns before any session is touched.
                    if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsSlave)
                    {
                        // Slave --> Master
                        MessageBoxResult result = WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CanChangeSlaveToMaster", "Text", ""),
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text", ""), MessageBoxButton.OKCancel);
                        if (result == MessageBoxResult.Cancel)
                        { return; }
                    }
                    else
                    { // Stand alone --> Cluster: Change this device to final master when session is started.
                        MessageBoxResult result = WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.StandAloneToCluster", "Text", ""),
                            string.Empty, MessageBoxButton.YesNo);
                        if (result == MessageBoxResult.No)
                        { return; }
                    }
                    // Reached only after a confirmation; a device that is already master skips
                    // both popups and keeps the flag false, so no role change is requested.
                    _changeRoleToMaster = true;
                }


                // Any non-null SessionType means a session is open and must be closed first; the
                // device is captured before Disconnect so the same device can be reselected. A
                // failed disconnect or reselection ends the command.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType != null)
                {
                    IIVSDevice loginDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect();
                    }
                    catch (Exception ex)
                    {
                        DeviceSelectionHelper.ManageException(ex);
                        return;
                    }
                    if (!DeviceSelectionHelper.SetUserDevice(loginDevice))
                    { return; }
                }
                // A false result stops the command before any role change or view change.
                if (!DeviceSelectionHelper.StartService(ConnectionModes.Configuration))
                { return; }

                ISynchronizationInformationExtended syncInfo;
                if (_changeRoleToMaster)
                {
                    try
                    {
                        
                        // Runs inside the configuration session just started; syncInfo is assigned
                        // only on this path and read only below it.
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceRole(EnumDeviceRole.Master, out syncInfo);
                    }
                    catch (ManagersException mex)
                    {
                        // On a managers error the session is disconnected before the error is
                        // reported; if that disconnect also throws, only the disconnect error
                        // reaches ManageException.
                        try
                        {
                            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect();
                        }
                        catch (Exception ex)
                        {
                            DeviceSelectionHelper.ManageException(ex);
                            return;
                        }
                        DeviceSelectionHelper.ManageException(mex);
                        return;
                    }
                    catch (Exception ex)
                    {
                        WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot change role: " + ex.ToString());
                        WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SetupMasterFailure", "Text", ""));
                        return;
                    }

                    IJobInformationHelper.ManageIJobInformation(syncInfo);
                }

                
                // Reached whether or not the role changed, as long as the configuration session
                // started; the cluster network setup view receives true as its single argument.
                WindowManager.Instance.ResetContentPlaceholder(typeof(IDeviceJobSelectionView), false);
                WindowManager.Instance.SetContentPlaceholder(typeof(IClusterNetworkSetupView), false, null, new object[] { true });
            }), null);
        }



        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        protected override void concreteClassCustomDispose()
        {
        }
    }
}
