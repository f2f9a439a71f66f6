/*
 * Backs up the device to an external storage device after the user confirms. The backup/restore
 * manager returns a result code, which becomes a success message or a not-connected message. Any
 * other code, and any exception from the backup, goes to ManageException. The command is offered
 * only when a device is set, its family is not excluded and the base checks, which exclude
 * simulators, pass.
 */
using System;
using System.Linq;
using Common.Interfaces.Device;
using Managers;
using UIController.Base;
using System.Windows;
using UIController.Helpers;
using Managers.DeviceCommunicationInterface.Base;

namespace UIController.Commands.Menu.Device
{
    public class BackupToExternalStorageDeviceCommand : OutOfSessionOrConfigurationSessionCommandNoSimulator
    {
        public BackupToExternalStorageDeviceCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }
        protected override void customExecute(object parameter)
        {
            if (WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate
                ("PopupMessage.BackupNotification", "Text", ""), "", MessageBoxButton.YesNo) == MessageBoxResult.No)
            { return; }
            try
            {
                // The default case throws NotImplementedException inside the try, so an unexpected
                // result code reaches ManageException in the same way as a device error.
                switch(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BackupRestoreManager.BackupToExternalStorageDevice())
                {
                    case enumExternalStorageDeviceOperationResult.Ok:
                        WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Success", "Text", ""),
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text", ""), MessageBoxButton.OK);
                        break;
                    case enumExternalStorageDeviceOperationResult.NotConnected:
                        WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.StorageDeviceNotConnected", "Text", ""),
                            WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text", ""), MessageBoxButton.OK);
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
            catch (Exception ex)
            {
                DeviceSelectionHelper.ManageException(ex);
                return;
            }
        }
        protected override bool customCanExecute(object parameter)
        {
            // Unlike the cluster backup command, a null device disables this command outright
            // instead of deferring to the base checks.
            if (CurrentDevice != null)
            {
                // Family names containing "M120" are always refused. Names containing "M210" are
                // refused only when ModelName[5], the sixth character, is '2'; for example,
                // "ABCDE2" is refused and "ABCDE1" passes on to the base checks.
                if (CurrentDevice.FamilyName.Contains("M120"))
                {
                    return false;
                }
                if (CurrentDevice.FamilyName.Contains("M210") && CurrentDevice.ModelName[5] == '2')
                {
                    return false;
                }
                return base.customCanExecute(parameter);
            }
            return false;
        }
        public override string GetExecutionMessage()
        {
            return "BackupToExternalStorageDeviceCommand.BusyContent";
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
