/*
 * Starts a fresh master configuration session on the user's device using a default job in phase
 * mode with Multidata cluster operation, then shows the configuration view. customExecute keeps a
 * strict order: remember the current user device, disconnect, select that device again, clear the
 * content placeholder, start the session, and only then show IConfigurationView with the returned
 * synchronization information. A failure at any step returns at once, so later steps do not run.
 * customCanExecute turns the command off for user devices whose model name contains "XRF".
 */
using System;
using UIController.Commands.Menu.File.Configuration;
using UIController.Helpers;

namespace UIController.Commands
{
    using BaseInterfaces;
    using BaseInterfaces.Enums;
    using Common.Interfaces;
    using Common.Interfaces.Device;
    using ApplicationDiagnostics;


    using UIController.Base;
 
    using Managers;
    using Managers.Commands;
    using Managers.Exceptions;

    using Utilities;


    /// <summary>
    /// Define a MasterSlave base configuration command
    /// </summary>
    public class ClusterMultiDataConfigurationCommand : UserOnDeviceCommand
    {
        /// <summary>
        /// Crea un nuovo ClusterMultiDataConfigurationCommand su un dispositivo cluster
        /// </summary>
        /// <param name="currentDevice"></param>
        public ClusterMultiDataConfigurationCommand(IIVSDevice currentDevice) : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, "Enter.");

            // Captured before Disconnect so the same device can be selected again right after it.
            IIVSDevice saveDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
           
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect(false);
            }
            catch (Exception exc)
            {
                DeviceSelectionHelper.ManageException(exc);
                // A failed disconnect is reported and stops the sequence before the device is
                // touched again.
                return;
            }

            // If the device cannot be selected again, nothing further happens here.
            if (!DeviceSelectionHelper.SetUserDevice(saveDevice)) return;

            ISynchronizationInformationExtended synchronizationInformation = null;

            // Clears the content area in Master view mode before the new session starts.
            WindowManager.Instance.ResetContentPlaceholder(null, false, null, ConfigurationViewModel.ViewMode.Master, null);

            IImageAcquisitionRecipeBase currentOfflineMasterImage;

            // Uses job name "Default" with phase mode and Multidata cluster mode; returning false
            // leaves the placeholder cleared.
            if (!DeviceSelectionHelper.StartMasterConfigurationSessionWithDefaultJob("Default", false, Common.Enums.EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Multidata, out synchronizationInformation, out currentOfflineMasterImage))
                return;

            
            // The view gets the session's synchronization information but a null image argument.
            WindowManager.Instance.SetContentPlaceholder(typeof(WindowsInterfaces.IConfigurationView), false, null, ConfigurationViewModel.ViewMode.Master, synchronizationInformation);
        }

        protected override bool customCanExecute(object parameter)
        {
            // A null user device skips this check and falls through to the base checks.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null && WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.ModelName.Contains("XRF"))
                return false;

            return base.customCanExecute(parameter);
        }

        public override UserClassTypesEnum RequiredUserLevel
        {
            get { return UserClassTypesEnum.Monitor; }
        }

        protected override global::Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        protected override void concreteClassCustomDispose()
        {
            
        }
    }
}
