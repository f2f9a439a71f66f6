/*
 * Reopens the configuration of the user device's current job and shows it in the configuration
 * view. The steps match ClusterMultiDataConfigurationCommand: remember the user device,
 * disconnect, select the device again, clear the content placeholder, then start a session. Here
 * the session starts on the current job rather than a default one. The offline master image
 * returned by the session is passed to the view together with the synchronization information. A
 * failure at any step returns before the view is set.
 */
using System;
using UIController.Helpers;

namespace UIController.Commands
{
    using BaseInterfaces;
    using BaseInterfaces.Enums;
    using Common.Interfaces;
    using Common.Interfaces.Device;
    using ApplicationDiagnostics;

    using DomainObjects;
    using UIController.Base;

    using Managers;
    using Managers.Commands;
    using Managers.Exceptions;

    using Utilities;


    /// <summary>
    /// Opens the current configuration on the selected device
    /// </summary>
    public class OpenCurrentConfigurationOnSelectedDeviceCommand : UserOnDeviceCommand
    {
        /// <summary>
        /// Crea un nuovo OpenCurrentConfigurationOnSelectedDeviceCommand
        /// </summary>
        /// <param name="currentDevice"></param>
        public OpenCurrentConfigurationOnSelectedDeviceCommand(IIVSDevice currentDevice) : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose, "Enter.");

            // Captured before Disconnect so the same device can be selected again afterwards.
            IIVSDevice saveDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
           
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect(false);
            }
            catch (Exception exc)
            {
                DeviceSelectionHelper.ManageException(exc);
                // A failed disconnect is reported and ends the command before reselection.
                return;
            }

            // If reselection fails, the placeholder is not cleared and no session starts.
            if (!DeviceSelectionHelper.SetUserDevice(saveDevice)) return;

            ISynchronizationInformationExtended synchronizationInformation = null;

            // Clears the content area in Master view mode before the session begins.
            WindowManager.Instance.ResetContentPlaceholder(null, false, null, ConfigurationViewModel.ViewMode.Master, null);

            IImageAcquisitionRecipeBase currentOfflineMasterImage = null;

            // On false the command returns with the placeholder left cleared.
            if (!DeviceSelectionHelper.StartConfigurationSessionOnCurrentJob(out synchronizationInformation, out currentOfflineMasterImage))
                return;

            
            // The offline master image from the session is shown along with its synchronization
            // information.
            WindowManager.Instance.SetContentPlaceholder(typeof(WindowsInterfaces.IConfigurationView), false, currentOfflineMasterImage, ConfigurationViewModel.ViewMode.Master, synchronizationInformation);
        }

        protected override bool customCanExecute(object parameter)
        {
            // No extra condition beyond the base command's checks.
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
