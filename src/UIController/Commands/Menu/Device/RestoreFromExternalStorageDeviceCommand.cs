using System;
using Common.Interfaces.Device;
using Managers;
using Managers.DeviceCommunicationInterface.Base;
using UIController.Base;
using UIController.Helpers;

namespace UIController.Commands.Menu.Device
{
    /// <summary>
    /// Concrete class implementing restore from external storage device command.
    /// </summary>
    public class RestoreFromExternalStorageDeviceCommand : OutOfSessionOrConfigurationSessionCommandNoSimulator
    {
        /// <summary>
        /// Initializes a new instance of the RestoreFromExternalStorageDeviceCommand class.
        /// </summary>
        /// <param name="currentDevice">Current user device.</param>
        public RestoreFromExternalStorageDeviceCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        /// <summary>
        /// When overridden in a derived class, executes the specific operations.
        /// </summary>
        /// <param name="parameter">Parameter of the command.</param>
        protected override void customExecute(object parameter)
        {
            // Invoke device restore operation.
            enumExternalStorageDeviceOperationResult restoreResult;
            // The reset delegate is created only on success and only once per execution.
            Action resetDeviceAction = null;
            try
            {
                // Any exception from the restore, or from the result handling below, goes to the
                // shared handler and ends the command.
                restoreResult = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BackupRestoreManager.RestoreFromExternalStorageDevice();

                // Informs user about restore result. If restore failed, exception is raised.
                switch (restoreResult)
                {
                    case enumExternalStorageDeviceOperationResult.Ok:
                        // Inform the user.
                        // We need to use this method to display this undismissiveble informative message because we found too many reasons to avoid use of
                        // the StandardWindow facility.
                        WindowManager.Instance.ShowMessageBox(
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.RestoreFromExternalStorageDeviceSuccessfully", "Text"),
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"));

                        if (resetDeviceAction == null)
                        {
                            resetDeviceAction = new Action(() => 
                            {
                                new ResetCommand(this.CurrentDevice).Execute(true);
                            });
                        }

                        // The reset runs in the background with parameter true after the message
                        // box returns, so the user sees the result before the device resets.
                        resetDeviceAction.BeginInvoke(null, null);
                        break;
                    // A missing storage device is not treated as an error: the user is told and no
                    // reset happens.
                    case enumExternalStorageDeviceOperationResult.NotConnected:
                        // If failed to restore, display information pop up message.
                        WindowManager.Instance.ShowMessageBox(
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.StorageDeviceNotConnected", "Text"),
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"));

                        break;
                    default:
                    // valueNone and any unknown result are turned into an exception so that the
                    // shared handler reports them.
                    case enumExternalStorageDeviceOperationResult.NotOk:                        
                        throw new InvalidOperationException();
                }
            }
            catch (Exception e)
            {
                DeviceSelectionHelper.ManageException(e);
                return;
            }
        }
        
        /// <summary>
        /// Indicate if the command can be executed or not.
        /// </summary>
        /// <param name="parameter">Parameter of the command.</param>
        /// <returns>True if the command can be executed. Otherwise, false.</returns>
        protected override bool customCanExecute(object parameter)
        {
            if (CurrentDevice != null)
            {
                // Any family name containing "M120" disables the command before the base checks
                // run.
                if (CurrentDevice.FamilyName.Contains("M120"))
                {
                    return false;
                }

                // Index 5 of the model name is read directly, so a model name of five characters
                // or fewer throws here.
                if (CurrentDevice.FamilyName.Contains("M210") &&
                    CurrentDevice.ModelName[5] == '2')
                {
                    return false;
                }

            // The base conditions apply only when the device exists and no family exclusion
            // matched.
            return base.customCanExecute(parameter);
            }
            // Without a current device the command is disabled.
            return false;
        }
        
        /// <summary>
        /// Get the execution message.
        /// </summary>
        /// <returns>The execution message.</returns>
        public override string GetExecutionMessage()
        {            
            return "RestoreFromExternalStorageDeviceCommand.BusyContent";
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
