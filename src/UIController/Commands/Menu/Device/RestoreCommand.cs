/*
 * Lets the user pick a .zip backup package, loads it fully into memory, passes it to the
 * BackupRestoreManager and then reports the outcome. After a successful restore, a ResetCommand
 * for the current device is started asynchronously. Each listed failure result shows its own
 * translated message. Exceptions, including the one thrown for an unlisted result, go to
 * DeviceSelectionHelper.ManageException.
 */
using System;
using System.IO;
using System.Linq;
using ApplicationConfiguration;
using Common.Interfaces.Device;
using Managers;
using Managers.Commands;
using Managers.DeviceCommunicationInterface.Base;
using UIController.Base;
using UIController.Helpers;
using KnownProperties = ApplicationConfiguration.SettingsManager.KnownProperties;

namespace UIController.Commands.Menu.Device
{
    public class RestoreCommand : OutOfSessionOrConfigurationSessionCommandNoSimulator
    {
        public RestoreCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override void concreteClassCustomDispose()
        {
        }

        protected override void customExecute(object parameter)
        {
            System.Collections.Generic.IList<string> selectedPaths = null;
            // Returns early if the dialog is cancelled; only the first returned path is read.
            if (!WindowManager.Instance.ShowOpenFileDialogBox("Backup package (*.zip)|*.zip", out selectedPaths, false, KnownProperties.DeviceRestorePath, null, true))
                return;

            // The file is read before the try block, so a failure here does not reach
            // ManageException.
            byte[] myByteArray = System.IO.File.ReadAllBytes(selectedPaths.First());
            MemoryStream myMemoryStream = new MemoryStream(myByteArray);

            // Always true; it is passed to Restore as its second argument.
            var formatRestorePackage = true;
            try
            {
                var result = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BackupRestoreManager.Restore(myMemoryStream, formatRestorePackage);
                switch (result)
                {
                    case RestoreResultEnum.Ok:
                        WindowManager.Instance.ShowMessageBox(
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.RestoreSuccessfully"), 
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention"), 
                            System.Windows.MessageBoxButton.OK);

                        // The reset command is built for CurrentDevice and executed with true as
                        // its parameter.
                        System.Action resetAction = () =>
                            new ResetCommand(CurrentDevice).Execute(true);

                        // BeginInvoke queues the reset on another thread, so customExecute returns
                        // without waiting for it; since there is no EndInvoke call, its outcome
                        // and any exception are not observed here.
                        resetAction.BeginInvoke(null, null);

                        break;
                    case RestoreResultEnum.OutOfMemory:
                        // Failure messages use the two-argument overload, without the explicit OK
                        // button passed in the success case.
                        WindowManager.Instance.ShowMessageBox(
                            WindowManager.Instance.UIControllerComponent.
                                LanguagesManager.Translate(
                                    "PopupMessage.RestoreOutOfMemoryFailure"),
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                        "PopupMessage.Attention"));
                        break;
                    case RestoreResultEnum.CorruptedFile:
                        WindowManager.Instance.ShowMessageBox(
                            WindowManager.Instance.UIControllerComponent.
                                LanguagesManager.Translate(
                                    "PopupMessage.RestoreCorruptedFile"),
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                    "PopupMessage.Attention"));
                        break;
                    case RestoreResultEnum.IncompatibleModel:
                        WindowManager.Instance.ShowMessageBox(
                            WindowManager.Instance.UIControllerComponent.
                                LanguagesManager.Translate(
                                    "PopupMessage.RestoreIncompatibleModel"),
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                                "PopupMessage.Attention"));
                        break;
                    default:
                        // An unlisted result becomes an exception that the catch below hands to
                        // ManageException.
                        throw new NotImplementedException();
                }
            }
            catch (Exception ex)
            {
                // Handles both failures inside Restore and the exception from the default case.
                DeviceSelectionHelper.ManageException(ex);
            }
        }

        public override string GetExecutionMessage()
        {
            // Returns a fixed identifier string, as BackupCommand does.
            return "RestoreCommand.BusyContent";
        }

        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }
    }
}
