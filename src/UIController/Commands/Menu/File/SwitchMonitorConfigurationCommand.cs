using System;
using System.Linq;
using System.Windows;
using ApplicationDiagnostics;
using ApplicationConfiguration;
using Managers;
using Managers.Commands;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces.Device;
using UIController.Base;
using UIController.Helpers;
using UIController.WindowsInterfaces;

namespace UIController.Commands.Menu.File
{
    /// <summary>
    /// Command used to switch from cluster monitor only to cluster monitor and configuration.
    /// </summary>
    public class SwitchMonitorConfigurationCommand : MonitorIdleOrConfigurationOfflineSessionCommand
    {
        /// <summary>
        /// Defines a flag to avoid command execution when pack-track calibration is running.
        /// </summary>
        private bool _packTrackCalibrationActive;

        /// <summary>
        /// Defines a flag to avoid command execution when liquid lens recalibration is running.
        /// </summary>
        private bool _liquidLensRecalibrationActive;

        /// <summary>
        /// Initializes a new instance of the SwitchMonitorConfigurationCommand class.
        /// </summary>
        /// <param name="currentDevice">Current user device.</param>
        public SwitchMonitorConfigurationCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
            // The constructor subscribes to both managers and the dispose override never
            // unsubscribes, so the managers keep this instance reachable for as long as they live.
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.PackTrackCalibrationActivationStatusChanged += OnPackTrackCalibrationActivationStatusChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.LiquidLensRecalibrationActivationStatusChanged += OnLiquidLensRecalibrationActivationStatusChanged;
        }

        /// <summary>
        /// Called when [pack track calibration activation status changed].
        /// </summary>
        /// <param name="obj">if set to <c>true</c> [obj].</param>
        private void OnPackTrackCalibrationActivationStatusChanged(bool obj)
        {
            // This holds the last reported state; it starts as false until the first notification
            // arrives.
            _packTrackCalibrationActive = obj;
        }

        /// <summary>
        /// Called when [liquid lens recalibration activation status changed].
        /// </summary>
        /// <param name="obj">if set to <c>true</c> [obj].</param>
        private void OnLiquidLensRecalibrationActivationStatusChanged(bool obj)
        {
            _liquidLensRecalibrationActive = obj;
        }

        /// <summary>
        /// Indicate if the command can be executed or not.
        /// </summary>
        /// <param name="parameter">Parameter of the command.</param>
        /// <returns>True if the command can be executed. Otherwise, false.</returns>
        protected override bool customCanExecute(object parameter)
        {
            // Either calibration being active disables the switch regardless of session or user.
            if (_packTrackCalibrationActive || _liquidLensRecalibrationActive)
            {
                return false;
            }

            if (CurrentDevice != null)
            {
                ConnectionModes? currentDeviceSessionType = CurrentDevice.SessionType;
                // The null test is redundant, since a null value can never equal MonitorOnly; the
                // condition is true only for a monitor session.
                if (currentDeviceSessionType == ConnectionModes.Monitor &&
                    currentDeviceSessionType != null)
                {
                    // A plain user may not move from monitoring to configuration; going the other
                    // way is still allowed.
                    if (WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type == UserClassTypesEnum.Monitor)
                    {
                        return false;
                    }
                }
            }
            return base.customCanExecute(parameter);
        }
        
        /// <summary>
        /// Executes the passed command.
        /// </summary>
        /// <param name="parameter">Eventual command parameter.</param>
        protected override void customExecute(object parameter)
        {
            // The whole switch runs synchronously on the UI thread because it rebuilds the content
            // placeholder.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Information, "Enter MonitorCommandExecuted");

                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice == null)
                {
                    WindowManager.Instance.ShowMessageBox("Select a device.");
                    return;
                }

                // A device must have a current job because the session that is started next is
                // opened on it.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem == null)
                {
                    WindowManager.Instance.ShowMessageBox("Device current job does not exist.");
                    return;
                }

                ISynchronizationInformationBase synchInformation; 
                IImageAcquisitionRecipeBase tempRecipe = null;

                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType == ConnectionModes.Configuration)
                {
                    // The device is kept before disconnecting, since the disconnect may clear
                    // UserDevice and it is selected again afterwards.
                    var selectedDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect(false);
                    }
                    catch (Exception exc)
                    {
                        DeviceSelectionHelper.ManageException(exc);
                        return;
                    }

                    // Offline configuration becomes monitoring: disconnect, select the same device
                    // again, then start monitoring on its current job.
                    if (!DeviceSelectionHelper.SetUserDevice(selectedDevice))
                    {
                        return;
                    }
                    
                    if (!DeviceSelectionHelper.StartMonitorSessionOnCurrentJob(out synchInformation))
                    {
                        return;
                    }
                }
                else if(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType == ConnectionModes.Monitor)
                {
                    // Gets a copy of the selected device.
                    var selectedDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect(false);
                    }
                    catch (Exception exc)
                    {
                        DeviceSelectionHelper.ManageException(exc);
                        return;
                    }

                    if (!DeviceSelectionHelper.SetUserDevice(selectedDevice))
                    {
                        return;
                    }

                    // Clears placeholder to be ready to display new optical cluster mode.
                    WindowManager.Instance.ResetContentPlaceholder(null, false, null, 0, null);
                    
                    ISynchronizationInformationExtended synchInformationTemp = null;
                    // The job is read from UserDevice again after SetUserDevice, so it comes from
                    // the device as it was just selected.
                    if (!DeviceSelectionHelper.StartConfigurationSessionOnJob(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem, false, out synchInformationTemp, out tempRecipe))
                    {
                        return;
                    }

                    synchInformation = synchInformationTemp;
                }
                else
                {
                    // Only ConfigurationOffline and MonitorOnly are handled; the base class's
                    // session filter is expected to allow no other type.
                    throw new InvalidOperationException("Not expected session type");
                }

                // The view is chosen from the session type after the switch, so monitoring gets
                // the job with index 0 and configuration gets the full information with index 1.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType ==
                    ConnectionModes.Monitor)
                {
                    WindowManager.Instance.SetContentPlaceholder(typeof(IMonitorModeView), true, tempRecipe, 0,
                                                                  synchInformation.CurrentJob);
                }
                else
                {
                    WindowManager.Instance.SetContentPlaceholder(typeof(IConfigurationView), false, tempRecipe, 1,
                                                                  synchInformation);
                }

            }));
        }
        
        /// <summary>
        /// Return instance of the managers object.
        /// </summary>
        /// <returns>Instance of the managers object.</returns>
        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }
        
        /// <summary>
        /// Dispose contextual resources.
        /// </summary>
        protected override void concreteClassCustomDispose()
        {
        }       
    }
}
