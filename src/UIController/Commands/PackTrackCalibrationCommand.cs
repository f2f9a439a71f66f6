/*
 * Opens the device's default job in a configuration session and shows the pack track view for it,
 * all on the UI thread. It first checks that a user device and a current job exist, and asks for
 * confirmation when the current job is temporary. If the device is already in a configuration
 * session, any slave session is ended and the job is opened inside that session. Otherwise any
 * open session is closed, the same device is reselected and a new configuration session is started
 * on the job. The resulting synchronization information drives the job information helper and the
 * pack track view.
 */
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Interfaces.Device;
using Common.Interfaces.DialogWindows;
using Managers;
using Managers.Commands;
using Managers.DeviceCommunicationInterface.Base;
using Managers.Exceptions;
using System;
using System.Windows;
using UIController.Base;
using UIController.Helpers;
using UIController.WindowsInterfaces;
using Utilities;

namespace UIController.Commands
{
    public class PackTrackCalibrationCommand : Managers.Commands.UserOnDeviceCommand
    {
        public PackTrackCalibrationCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, "Enter NewJobCommandExecuted");
                // These two messages are shown as plain text, not as translation keys.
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
                // A temporary current job gets a Yes/No warning, and No returns before any session
                // is changed.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem.IsTemporary)
                {
                    MessageBoxResult result = WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ConfigurationWillBeChanged", "Text", ""),
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text", ""), MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.No)
                    { return; }
                }
                ISynchronizationInformationExtended isi;
                IJobListItem job = null;
                // Takes the first job flagged IsDefault; if none is flagged, job stays null and is
                // still passed to the open or start helper below.
                foreach (IJobListItem jl in WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.JobsList)
                {
                    if (jl.IsDefault)
                    {
                        job = jl;
                        break;
                    }
                }

                
                // Filled only through the out parameter of whichever helper opens the job.
                IImageAcquisitionRecipeBase acquisitionRecipeBase = null;

                // handle the case when we are currently in configuration mode.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType == ConnectionModes.Configuration)
                {
                    if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice != null)
                        // Slave Only: end the session with the slave before opening the job
                    {
                        ISynchronizationInformationExtended syncInfoExtendedSlave;
                        try
                        {
                            // The synchronization information returned by the slave call is not
                            // used afterwards.
                            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.StartOrEndSessionSlave(null, out syncInfoExtendedSlave);
                        }
                        catch (Exception ex)
                        {
                            DeviceSelectionHelper.ManageException(ex);
                            return;
                        }
                    }

                    WindowManager.Instance.ResetContentPlaceholder(typeof(IDeviceJobSelectionView), false);
                    // Opens the job inside the current configuration session without exclusive
                    // editing, after the job selection view is cleared; a false result stops the
                    // command.
                    if (!DeviceSelectionHelper.OpenJobFromDeviceConfigurationSession(job, isExclusiveEdit: false, 
                        syncInformation: out isi, acquisitionRecipeBase: out acquisitionRecipeBase))
                    { return; }
                }
                else
                {
                    // Outside a configuration session, any open session is closed and the captured
                    // device is reselected before a new session starts, the same sequence
                    // ClusterConfigurationCommand uses.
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

                    WindowManager.Instance.ResetContentPlaceholder(typeof(IDeviceJobSelectionView), false);
                    // Each branch returns early on failure, so past this point both isi and
                    // acquisitionRecipeBase have been set by a successful helper call.
                    if (!DeviceSelectionHelper.StartConfigurationSessionOnJob(job, false, out isi, out acquisitionRecipeBase))
                    { return; }
                }

                IJobInformationHelper.ManageIJobInformation(isi);
                
                // The pack track view receives the acquisition recipe and the job taken from isi
                // as its arguments.
                WindowManager.Instance.SetContentPlaceholder(typeof(IPackTrackView), false, acquisitionRecipeBase, isi.CurrentJob);

                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, "Exit NewJobCommandExecuted");
            }), null);
        }

        protected override bool customCanExecute(object parameter)
        {
            return base.customCanExecute(parameter);
        }
        public override UserClassTypesEnum RequiredUserLevel
        {
            // Monitor is the declared level here, while the reset commands declare InstallerBasic.
            get { return UserClassTypesEnum.Monitor; }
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
