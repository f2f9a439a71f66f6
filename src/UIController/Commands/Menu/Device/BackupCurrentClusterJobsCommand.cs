/*
 * Backs up the current cluster's jobs to a zip file that the user chooses. The command is refused
 * on a known non-master device, on top of the base checks, which exclude simulators. Execution
 * asks for confirmation, gets the backup as an in-memory stream from the backup/restore manager,
 * asks for a file name, rejects an empty backup and writes the bytes to disk.
 */
using System;
using System.Linq;
using Common.Interfaces.Device;
using Managers;
using UIController.Base;
using System.Windows;
using System.IO;
using UIController.Helpers;

namespace UIController.Commands.Menu.Device
{
    public class BackupCurrentClusterJobsCommand : OutOfSessionOrConfigurationSessionCommandNoSimulator
    {
        public BackupCurrentClusterJobsCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }
        protected override bool customCanExecute(object parameter)
        {
            // A null device falls through to the base checks; only a device that is known and not
            // master is refused here.
            if (CurrentDevice != null && !CurrentDevice.IsMaster)
            { return false; }
            return base.customCanExecute(parameter);
        }
        protected override void customExecute(object parameter)
        {
            if (WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate
                ("PopupMessage.BackupNotification", "Text", ""), "", MessageBoxButton.YesNo) == MessageBoxResult.No)
            { return; }
            MemoryStream backupFile;
            try
            {
                // An error while producing the backup goes to ManageException and ends the command
                // before the save dialog opens.
                backupFile = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BackupRestoreManager.BackupCurrentClusterJobs();
            }
            catch (Exception ex)
            {
                DeviceSelectionHelper.ManageException(ex);
                return;
            }
            string fileName=null;
            // Cancelling the save dialog discards the backup that was already produced.
            if(!WindowManager.Instance.ShowSaveFileDialogBox("Cluster replacement package (*.zip)|*.zip", out fileName, null)) return;
            // A null or zero-length stream counts as a failed backup: it is logged and reported,
            // and no file is written.
            if (backupFile == null || backupFile.Length == 0)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, "Cluster Backup failed: empty zip file");
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ClusterBackupFailedEmptyZipFile", "Text", ""),
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text", ""), MessageBoxButton.OK);
                return;
            }
            // ToArray copies the whole stream content regardless of the stream position;
            // WriteAllBytes creates or overwrites the chosen file.
            System.IO.File.WriteAllBytes(fileName, backupFile.ToArray());
            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Success", "Text", ""),
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text", ""), MessageBoxButton.OK);
        }
        public override string GetExecutionMessage()
        {
            return "BackupCurrentClusterJobsCommand.BusyContent";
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
