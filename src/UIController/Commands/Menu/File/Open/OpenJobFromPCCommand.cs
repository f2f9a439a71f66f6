/*
 * Loads a .dlcfg job file from the PC onto the device, with the whole flow running on the UI
 * dispatcher. It first reads the file's job information and compares family and model against the
 * slave device if one is set, or else the user device. It asks before loading a mismatched file,
 * and asks again before replacing the current configuration. The device's current job is then
 * backed up to a fixed file in the working directory, the content area is cleared, and the file is
 * opened through the synchronization manager. On success the backup is deleted and the
 * configuration view opens with the new job information. On failure the UI returns to the startup
 * screen, and the backup is reloaded only for failures other than ManagersException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using ApplicationConfiguration;
using BaseInterfaces.Enums;
using Common.Interfaces.Device;
using DomainObjectsInterfaces;
using Localization;
using Managers;
using Managers.Commands;
using Managers.Exceptions;
using UIController.Base;
using ApplicationDiagnostics;
using UIController.Helpers;
using UIController.WindowsInterfaces;

namespace UIController.Commands.Menu.File.Open
{
    public class OpenJobFromPCCommand : UserOnDeviceCommand
    {
        #region Ctors

        public OpenJobFromPCCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        #endregion

        #region Public methods

        protected override void customExecute(object parameter)
        {
            // The caller is blocked until every prompt and the load itself have finished on the UI
            // thread.
            Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                    {
                        //First, ask for valid and existing file
                        IList<string> fileNames = null;
                        // The dialog filters for .dlcfg files and uses the LoadJobFromPcPath
                        // setting; a false return ends the command with nothing changed.
                        if (!WindowManager.Instance.ShowOpenFileDialogBox("Configuration file (*.dlcfg)|*.dlcfg", out fileNames, false, SettingsManager.KnownProperties.LoadJobFromPcPath, null, true))
                        {
                            return;
                        }
                        // This value is only read after the call below succeeds, because every
                        // failure returns first.
                        IJobInformationNew expectedJobInformation;
                        // Only the first selected file is used, both here and in the later
                        // OpenJobFromDisk call. Any exception goes to the device-error helper and
                        // aborts before any prompt is shown.
                        try
                        {
                            //Get expected job information from disk
                            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetJobFromDiskInformation(
                                fileNames.First(), out expectedJobInformation);
                        }
                        catch (Exception exception)
                        {
                            DeviceSelectionHelper.ManageException(exception);
                            return;
                        }

                        //Check Family and Model
                        if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice == null)
                        {
                            // Family and model are compared as exact strings, and a mismatch on
                            // either one asks for confirmation. For example, a file made for
                            // family X model B, loaded while the device is family X model A, shows
                            // "X B" in the message; answering No aborts.
                            if (expectedJobInformation.Family != WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.FamilyName
                                || expectedJobInformation.Model != WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.ModelName)
                            {
                                //'Family Model' Job Configuration file detected, and wanted to be load.
                                //Application will continue only if confirmed that it will resize job size in order to fit
                                if (WindowManager.Instance.ShowMessageBox(
                                    string.Format(
                                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ConfigurationCreatedForADifferentModel", "Text"),
                                        expectedJobInformation.Family + " " + expectedJobInformation.Model),
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"),
                                    MessageBoxButton.YesNo) == MessageBoxResult.No)
                                {
                                    //Aborting operation
                                    return;
                                }
                            }
                        }
                        else
                        {
                            //.Slave job
                            if ((expectedJobInformation.Family != WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice.FamilyName)
                                || (expectedJobInformation.Model != WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice.ModelName))
                            {
                                //'Family Model' Job Configuration file detected, and wanted to be load.
                                //Application will continue only if confirmed that it will resize job size in order to fit
                                if (WindowManager.Instance.ShowMessageBox(
                                    string.Format(
                                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ConfigurationCreatedForADifferentModel", "Text"),
                                        expectedJobInformation.Family + " " + expectedJobInformation.Model),
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"),
                                    MessageBoxButton.YesNo) == MessageBoxResult.No)
                                {
                                    //Aborting operation
                                    return;
                                }
                            }
                        }

                        //Check Is configuration well saved
                        if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem.IsTemporary)
                        {
                            // The wording depends on whether the device's current job list item is
                            // temporary, but in both branches answering No aborts before anything
                            // is changed.
                            if (WindowManager.Instance.ShowMessageBox(
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ConfigurationWillBeChanged", "Text"),
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"),
                                MessageBoxButton.YesNo) == MessageBoxResult.No)
                            {
                                //Aborting operation
                                return;
                            }
                        }
                        else
                        {
                            // This is the non-temporary case: the user is warned that the running
                            // configuration will change.
                            if (
                                WindowManager.Instance.ShowMessageBox(
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.RunningConfigurationChange", "Text"),
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"),
                                    MessageBoxButton.YesNo) == MessageBoxResult.No)
                            {
                                //Aborting operation
                                return;
                            }
                        }

                        //Backup current job
                        MemoryStream backupJob = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetOutOfSessionDeviceJobFileStream();
                        // This flag becomes true only after the backup file is fully written; it
                        // gates the restore attempt and every later delete.
                        bool saveBackup = false;
                        // Any failure here, including a null stream from the manager, is swallowed
                        // and leaves saveBackup false, so loading continues without a backup.
                        try
                        {
                            // File.Create overwrites any earlier backup; the relative path
                            // resolves against the process's current working directory.
                            using (FileStream fileStream = System.IO.File.Create(".\\__CurrentJob.dlcfg"))
                            {
                                // The whole buffer is written, because ToArray returns all of the
                                // stream's contents regardless of its position.
                                fileStream.Write(backupJob.ToArray(), 0, (int)backupJob.Length);
                                fileStream.Close();
                                saveBackup = true;
                            }
                        }
                        catch (Exception)
                        {
                            //ignore any exception
                        }

                        //Second, open job
                        ISynchronizationInformationExtended jobInformation = null;
                        //Clean placeholder
                        WindowManager.Instance.ResetContentPlaceholder(null, false, null, new object[] { 0, null });
                        // The content area has already been cleared here, so every failure path
                        // below navigates to the startup screen.
                        try
                        {
                            // The out jobInformation is what the configuration view receives on
                            // success.
                            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.OpenJobFromDisk(fileNames.First(), out jobInformation);
                        }
                        catch (ManagersException managersException)
                        {
                            // Manager errors are reported, logged and followed by
                            // GoToStartup(true). On this path the backup is only deleted, not
                            // reloaded.
                            DeviceSelectionHelper.ManageException(managersException);
                            //Log error
                            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, managersException.ToString());
                            //Go to start screen
                            try
                            {
                                // Navigation errors are only logged, so the backup delete below
                                // still runs.
                                WindowManager.Instance.GoToStartup(true);
                            }
                            catch (Exception ex2)
                            {
                                //Log error
                                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex2.ToString());
                            }

                            //Delete backup job
                            if (saveBackup)
                            {
                                // The backup file is only deleted if it was actually written.
                                System.IO.File.Delete(".\\__CurrentJob.dlcfg");
                            }
                            return;
                        }
                        catch (Exception exception)
                        {
                            // Any other error is shown to the user as a ConvertAndSetException,
                            // whatever its real type; the real exception is the one that gets
                            // logged.
                            DeviceSelectionHelper.ManageException(new ConvertAndSetException());
                            //If error, restore backup job
                            if (saveBackup)
                            {
                                try
                                {
                                    // Reopening the backup through the same OpenJobFromDisk call
                                    // tries to put the previous job back, and any failure of this
                                    // restore is ignored.
                                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.OpenJobFromDisk(".\\__CurrentJob.dlcfg", out jobInformation);
                                }
                                catch (Exception)
                                {
                                    //ignore any exception
                                }
                            }
                            //Log error
                            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, exception.ToString());
                            //Go to start screen
                            try
                            {
                                // This path passes false to GoToStartup, whereas the manager-error
                                // path passes true.
                                WindowManager.Instance.GoToStartup(false);
                            }
                            catch (Exception ex2)
                            {
                                //Log error
                                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex2.ToString());
                            }

                            finally
                            {
                                //Delete backup job
                                if (saveBackup)
                                {
                                    // The finally block deletes the backup whether or not
                                    // navigation threw.
                                    System.IO.File.Delete(".\\__CurrentJob.dlcfg");
                                }
                            }

                            return;
                        }
                        //Delete backup job
                        if (saveBackup)
                        {
                            // On success the backup is no longer needed. The job information is
                            // then passed to the helper, and the configuration view opens with it.
                            System.IO.File.Delete(".\\__CurrentJob.dlcfg");
                        }
                        //Manage
                        IJobInformationHelper.ManageIJobInformation(jobInformation);

                        //Exiting from screen. Cannot step back
                        WindowManager.Instance.SetContentPlaceholder(typeof(IConfigurationView), false, null, new object[] { 1, jobInformation, true });
                    }));
        }


        #endregion

        #region Properties

        /// <summary>
        /// Reports Monitor as the user class this command requires.
        /// </summary>
        public override UserClassTypesEnum RequiredUserLevel
        {
            get
            {
                return UserClassTypesEnum.Monitor;
            }
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// Supplies the shared managers held by the window manager's UI controller component.
        /// </summary>
        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        /// <summary>
        /// There is nothing of its own to release.
        /// </summary>
        protected override void concreteClassCustomDispose()
        {
        }

        #endregion
    }
}
