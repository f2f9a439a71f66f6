/*
 * Switches the UI to monitor mode for the current job of the selected user device. The constructor
 * subscribes to pack-track and liquid-lens calibration status events, and their handlers keep
 * flags that disable the command while either calibration is active. customExecute runs on the UI
 * dispatcher and first requires a user device with a current job. It reconnects the device if it
 * already has a session, clears the master view slot, starts a monitor session and shows the
 * monitor view with that session's current job.
 */
using Managers.Commands;
using UIController.Base;
using BaseInterfaces.Enums;
using Managers;
using Common.Interfaces.Device;
using System.Windows;
using UIController.Helpers;
using UIController.WindowsInterfaces;

namespace UIController.Commands.Menu.File
{
    public class MonitorCommand : UserOnDeviceCommand
    {
        
        public MonitorCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.PackTrackCalibrationActivationStatusChanged += OnPackTrackCalibrationActivationStatusChanged;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.LiquidLensRecalibrationManager.LiquidLensRecalibrationActivationStatusChanged += OnLiquidLensRecalibrationActivationStatusChanged;
        }

        /// <summary>
        /// Receives the calibration state from the synchronization manager; the command stays
        /// disabled while this is true.
        /// </summary>
        private void OnPackTrackCalibrationActivationStatusChanged(bool obj)
        {
            _packTrackCalibrationActive = obj;
        }

        private void OnLiquidLensRecalibrationActivationStatusChanged(bool obj)
        {
            _liquidLensRecalibrationActive = obj;
        }

        /// <summary>
        /// Both flags start false, so the command is enabled until an event reports an active
        /// calibration.
        /// </summary>
        bool _packTrackCalibrationActive;
        bool _liquidLensRecalibrationActive;
        protected override void customExecute(object parameter)
        {
            // Dispatcher.Invoke runs the lambda synchronously on the UI thread, so the caller
            // waits until the view switch or an early return.
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice == null)
                {
                    WindowManager.Instance.ShowMessageBox("Select a device.");
                    return;
                }
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem == null)
                {
                    WindowManager.Instance.ShowMessageBox("Device current job does not exist.");
                    return;
                }

                IIVSDevice _previousDevice;
                Managers.ISynchronizationInformationBase monitorInformation;
                // An existing session is disconnected and the same device is selected again, so
                // the monitor session starts from a fresh selection; a failure in either step ends
                // the command.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType != null)
                {
                    _previousDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;

                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect(false);
                    }
                    catch (System.Exception ex)
                    {
                        DeviceSelectionHelper.ManageException(ex);
                        return;
                    }

                    if (!DeviceSelectionHelper.SetUserDevice(_previousDevice))
                    {
                        return;
                    }
                }
                // The master view index is used both to clear and to fill the content placeholder.
                var devIndex = (int)ConfigurationViewModel.ViewMode.Master;
                WindowManager.Instance.ResetContentPlaceholder(null, false, null, devIndex, null);
                // monitorInformation is used only after this start succeeds.
                if (!DeviceSelectionHelper.StartMonitorSessionOnCurrentJob(out monitorInformation))
                {
                    return;
                }
                WindowManager.Instance.SetContentPlaceholder(
                    typeof(IMonitorModeView),
                    true, null,
                    devIndex,
                    monitorInformation.CurrentJob);
            }));
        }

        protected override bool customCanExecute(object parameter)
        {
            // Disabled during either calibration, regardless of what the base class would allow.
            if (_packTrackCalibrationActive || _liquidLensRecalibrationActive)
            {
                return false;
            }
            return base.customCanExecute(parameter);
        }

        public override UserClassTypesEnum RequiredUserLevel
        {
            get { return UserClassTypesEnum.Monitor; }
        }

        protected override void concreteClassCustomDispose()
        {
        }

        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }
    }
}
