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
    /// Concrete class implementing pack-track calibration optical cluster operational mode.
    /// </summary>
    public class ClusterPackTrackCalibrationCommand : UserOnDeviceCommand
    {
        /// <summary>
        /// Defines a flag to indicates if the command should be activated or not.
        /// </summary>
        private bool _hasPackTrackFunctionality;

        /// <summary>
        /// Initializes a new instance of the ClusterPackTrackCalibrationCommand class.
        /// </summary>
        /// <param name="currentDevice">Current user device.</param>
        public ClusterPackTrackCalibrationCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
            // Per this particular command we need to make this particular check.
            var userDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
            // This checks the device once, at construction; the flag is never read afterwards, and
            // CanExecute checks the device again each time it runs.
            if (userDevice == null)
            {
                _hasPackTrackFunctionality = false;
                return;
            }

            _hasPackTrackFunctionality = userDevice.HasPackTrackFunctionality;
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
            try
            {
                // The same sequence as phase mode: keep the device, disconnect, then select it
                // again.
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
            // Unlike phase mode, no cluster operating mode is passed; the session opens in
            // pack-track calibration mode on the "Default" job.
            if (!DeviceSelectionHelper.StartMasterConfigurationSessionWithDefaultJob("Default",false, Common.Enums.EnumOpModeType.PackTrackMode, null, out synchInformation, out tempRecipe))
            {
                return;
            }

            // The configuration view gets index 0, the same as in phase mode.
            WindowManager.Instance.SetContentPlaceholder(typeof(IConfigurationView), false, tempRecipe, 0, synchInformation);
        }

        /// <summary>
        /// Indicate if the command can be executed or not.
        /// </summary>
        /// <param name="parameter">Parameter of the command.</param>
        /// <returns>True if the command can be executed. Otherwise, false.</returns>
        protected override bool customCanExecute(object parameter)
        {
            // The user device is read on every call so the check follows the currently selected
            // device, not the one that was current at construction.
            return base.customCanExecute(parameter) &&
                   WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null && 
                   WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.HasPackTrackFunctionality;
        }

        /// <summary>
        /// Returns the required user level to execute a concrete command.
        /// </summary>
        public override UserClassTypesEnum RequiredUserLevel
        {
            get
            {
                // Calibration needs administrator level.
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
