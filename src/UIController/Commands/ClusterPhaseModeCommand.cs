using System;
using BaseInterfaces.Enums;
using Common.Interfaces.Device;
using Managers;
using Managers.Commands;
using UIController.Base;
using UIController.Helpers;
using UIController.WindowsInterfaces;


namespace UIController.Commands
{
    /// <summary>
    /// Concrete class implementing Phase optical cluster operational mode.
    /// </summary>
    public class ClusterPhaseModeCommand : UserOnDeviceCommand
    {
        /// <summary>
        /// Initializes a new instance of the ClusterPhaseModeCommand class.
        /// </summary>
        /// <param name="currentDevice">Current user device.</param>
        public ClusterPhaseModeCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        /// <summary>
        /// When overridden in a derived class, executes the specific operations.
        /// </summary>
        /// <param name="parameter">Parameter of the command.</param>
        protected override void customExecute(object parameter)
        {
            // Log enter the method.
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Verbose,"Enter.");
                        
            // Gets a copy of the selected device.
            var selectedDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
            // The selected device is kept before disconnecting so the same device can be selected
            // again after the disconnect.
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

            // Select the "Default" job and start a configuration session within it.
            ISynchronizationInformationExtended synchInformation = null;
            BaseInterfaces.IImageAcquisitionRecipeBase tempRecipe;
            // The "Default" job is opened in smart cluster phase mode with the cluster in
            // configuration operating mode; on failure the placeholder stays empty.
            if (!DeviceSelectionHelper.StartMasterConfigurationSessionWithDefaultJob("Default",false, Common.Enums.EnumOpModeType.PhaseMode, EnumClusterOperatingMode.Synchronized, out synchInformation, out tempRecipe))
            {
                return;
            }

            WindowManager.Instance.SetContentPlaceholder(typeof(IConfigurationView), false,tempRecipe,0,synchInformation);
        }

        /// <summary>
        /// Indicate if the command can be executed or not.
        /// </summary>
        /// <param name="parameter">Parameter of the command.</param>
        /// <returns>True if the command can be executed. Otherwise, false.</returns>
        protected override bool customCanExecute(object parameter)
        {
            return base.customCanExecute(parameter); 
        }

        /// <summary>
        /// Returns the required user level to execute a concrete command.
        /// </summary>
        public override UserClassTypesEnum RequiredUserLevel
        {
            get
            {
                // Only administrators may enter phase mode.
                return UserClassTypesEnum.InstallerBasic;
            }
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
