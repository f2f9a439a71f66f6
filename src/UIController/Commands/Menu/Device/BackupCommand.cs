/*
 * Asks the user to confirm a device backup and whether to include firmware, gets the backup
 * package as an in-memory stream from the BackupRestoreManager, then asks where to save it and
 * writes it as a .zip file before reporting success. The command can stop early at three points:
 * when the user declines the first prompt, when the backup fails, or when the save dialog is
 * cancelled.
 */
using System;
using System.IO;
using ApplicationConfiguration;
using Common.Interfaces.Device;
using Managers;
using Managers.Commands;
using UIController.Base;
using UIController.Helpers;
using KnownProperties = ApplicationConfiguration.SettingsManager.KnownProperties;

namespace UIController.Commands.Menu.Device
{
    public class BackupCommand : OutOfSessionOrConfigurationSessionCommandNoSimulator
    {
        public BackupCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            if (WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.BackupNotification"), "", System.Windows.MessageBoxButton.YesNo) ==
                System.Windows.MessageBoxResult.No)
            {
                return;
            }

            // Any answer other than Yes leaves firmware out of the package.
            var includeFirmware = WindowManager.Instance.ShowMessageBox(
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("Backup.IncludeFirmware"),
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("Backup"),
                    System.Windows.MessageBoxButton.YesNo) ==
                System.Windows.MessageBoxResult.Yes;

            MemoryStream backupPackage;
            try
            { 
                // The package is built before a file location is chosen, so cancelling the save
                // dialog afterwards throws away a finished backup.
                backupPackage = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BackupRestoreManager.Backup(includeFirmware);
            }
            catch (Exception ex)
            {
                // Failures go to the shared exception handler, and nothing is written to disk.
                DeviceSelectionHelper.ManageException(ex);
                return;
            }
        
            string fileName = null;
            if (!WindowManager.Instance.ShowSaveFileDialogBox(
                    "Backup package (*.zip)|*.zip",
                    out fileName,
                    KnownProperties.DeviceBackupPath,
                    true))
                return;
        
            // WriteAllBytes creates the file, or overwrites an existing one, with the whole
            // buffer.
            System.IO.File.WriteAllBytes(fileName, backupPackage.ToArray());

            WindowManager.Instance.ShowMessageBox(
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Success"), 
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention"), 
                System.Windows.MessageBoxButton.OK);
        }

        public override string GetExecutionMessage()
        {
            // Returns a fixed identifier string, not translated text.
            return "BackupCommand.BusyContent";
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
