/*
 * Saves the device's current job to a .dlcfg file chosen by the user on the PC. A static flag, set
 * by each constructor from whether the device has a serial port connection, picks between two
 * custom save dialogs that differ only in their add-on control type. After the user confirms, the
 * chosen folder is stored in settings, the extension is added if missing, and the job stream is
 * fetched from the synchronization manager using the add-on checkbox state. That stream is then
 * written to disk, and each failure shows a message and returns false. ValidateFileNameChars is
 * attached as the dialog's file-name validator.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using ApplicationConfiguration;
using BaseInterfaces.Enums;
using Common.Interfaces.DialogWindows;
using Common.Interfaces.Device;
using UIController.Controls;
using WpfCustomFileDialog;
using Localization;
using Managers;
using Managers.Commands;
using Managers.Exceptions;
using UIController.Base;
using ApplicationDiagnostics;

namespace UIController.Commands.Menu.File.Save
{
    public class SaveJobOnPCCommand : MonitorIdleOrConfigurationOfflineSessionCommand
    {
        /// <summary>
        /// Because this flag is static, every instance shares it: the most recently constructed
        /// command decides which dialog the static AskUserForValidFileName shows. It stays true
        /// until a constructor sets it.
        /// </summary>
        private static bool _showImageIncludeCheckBox = true;
        #region Ctors

        public SaveJobOnPCCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
            // No device, or a device whose AsSerialPortConnection is null, selects the first
            // dialog; a serial port connection selects the second.
            if (currentDevice == null)
            {
                SaveJobOnPCCommand._showImageIncludeCheckBox = true;
            }
            else
            {
                SaveJobOnPCCommand._showImageIncludeCheckBox = currentDevice.AsSerialPortConnection == null;
            }
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// This adds nothing to the base class check; the trailing return true is reached only when
        /// the base class allows execution.
        /// </summary>
        protected override bool customCanExecute(object parameter)
        {
            if (!base.customCanExecute(parameter))
            {
                return false;
            }

            return true;
        }

        protected override void customExecute(object parameter)
        {
            // This calls WindowManager's AskUserForValidFileName, not the static method of this
            // class, on the UI dispatcher, and does not use any result.
            Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                    {
                        WindowManager.Instance.AskUserForValidFileName();
                    }));
        }

        #endregion

        #region Private methods
        /// <summary>
        /// File.Create overwrites an existing file, and ToArray writes the stream's full contents
        /// regardless of its position. Any exception from creating or writing becomes false, so
        /// callers show a single message.
        /// </summary>
        private static bool SaveJobFileStreamToFile(string path, MemoryStream jobFileStream)
        {
            try
            {
                using (FileStream fileStream = System.IO.File.Create(path))
                {
                    fileStream.Write(jobFileStream.ToArray(), 0, (int)jobFileStream.Length);
                    fileStream.Close();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Both branches run the same steps on the dispatcher and block until the dialog closes and
        /// any write finishes. The result is true only when a file was written.
        /// </summary>
        public static bool AskUserForValidFileName()
        {
            if (_showImageIncludeCheckBox)
            {
                return (bool)Application.Current.Dispatcher.Invoke((Func<bool>)(() =>
                    {

                        //WpfCustomFileDialog
                        string startupPath = Environment.CurrentDirectory;
                        // ValidateNames is turned off, and the custom validator below checks names
                        // instead; the start folder comes from the SaveJobToPcPath setting.
                        SaveFileDialog<SaveFileDialogHelpControl> locationDialog =
                            new SaveFileDialog<SaveFileDialogHelpControl>
                            {
                                Filter = "Configuration file (*.dlcfg)|*.dlcfg",
                                FileDlgStartLocation = AddonWindowLocation.Bottom,
                                FileDlgEnableOkBtn = true,
                                ValidateNames = false,
                                ValidateRewriting = true,
                                InitialDirectory = (string)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.SaveJobToPcPath),
                                RestoreDirectory = true
                            };
                        locationDialog.ValidateFileNameChars += ValidateFileNameChars;
                        bool? result = locationDialog.ShowDialog();

                        // A false result means nothing is saved and the settings are not touched.
                        if (!(bool)result)
                        {
                            return false;
                        }

                        // The folder is derived by removing a backslash plus SafeFileName from the
                        // full path; for example, C:\Jobs\line1.dlcfg with SafeFileName
                        // line1.dlcfg becomes C:\Jobs. The folder is stored even if saving later
                        // fails.
                        string filePath = locationDialog.FileName.Replace(string.Format("\\{0}", locationDialog.SafeFileName), "");
                        WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(
                            SettingsManager.KnownProperties.SaveJobToPcPath, filePath);

                        string fileName;
                        // EndsWith is case-sensitive here, so "job" becomes "job.dlcfg" and
                        // "job.DLCFG" becomes "job.DLCFG.dlcfg".
                        if (locationDialog.FileName.EndsWith(".dlcfg"))
                        {
                            fileName = locationDialog.FileName;
                        }
                        else
                        {
                            fileName = locationDialog.FileName + ".dlcfg";
                        }

                        // The add-on control's checkbox state is passed to the synchronization
                        // manager; a null stream means no job content was produced, and nothing is
                        // written.
                        MemoryStream memoryStream = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetJobFileStream(locationDialog.ChildWnd.IsChacked);
                        if (memoryStream == null)
                        {
                            //Failed
                            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot save job.", "Text"));
                            return false;
                        }
                        // A write failure reuses the same "cannot save" message as a missing
                        // stream.
                        if (!SaveJobFileStreamToFile(fileName, memoryStream))
                        {
                            //Failed
                            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot save job.", "Text"));
                            return false;
                        }

                        return true;
                    }));
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke((Func<bool>)(() =>
                    {

                        //WpfCustomFileDialog
                        string startupPath = Environment.CurrentDirectory;
                        // This branch repeats the first one step for step, but with the other
                        // add-on control type.
                        SaveFileDialog<SaveFileDialogNoImageHelpControl> locationDialog =
                            new SaveFileDialog<SaveFileDialogNoImageHelpControl>
                            {
                                Filter = "Configuration file (*.dlcfg)|*.dlcfg",
                                FileDlgStartLocation = AddonWindowLocation.Bottom,
                                FileDlgEnableOkBtn = true,
                                ValidateNames = false,
                                ValidateRewriting = true,
                                InitialDirectory = (string)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.SaveJobToPcPath),
                                RestoreDirectory = true
                            };
                        locationDialog.ValidateFileNameChars += ValidateFileNameChars;
                        bool? result = locationDialog.ShowDialog();

                        if (!(bool)result)
                        {
                            return false;
                        }

                        string filePath = locationDialog.FileName.Replace(string.Format("\\{0}", locationDialog.SafeFileName), "");
                        WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(
                            SettingsManager.KnownProperties.SaveJobToPcPath, filePath);

                        string fileName;
                        if (locationDialog.FileName.EndsWith(".dlcfg"))
                        {
                            fileName = locationDialog.FileName;
                        }
                        else
                        {
                            fileName = locationDialog.FileName + ".dlcfg";
                        }

                        MemoryStream memoryStream = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetJobFileStream(locationDialog.ChildWnd.IsChacked);
                        if (memoryStream == null)
                        {
                            //Failed
                            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot save job.", "Text"));
                            return false;
                        }
                        if (!SaveJobFileStreamToFile(fileName, memoryStream))
                        {
                            //Failed
                            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot save job.", "Text"));
                            return false;
                        }

                        return true;
                    }));
            }
        }

        /// <summary>
        /// Returns false after showing one message for the first problem found. First, every
        /// invalid file-name character in the name is collected, each preceded by a space, in the
        /// order the platform lists them; for example, "a|b" gives " |", which is appended to the
        /// translated message.
        /// </summary>
        public static bool ValidateFileNameChars(string safeFileName)
        {
            //Check if invalid chars
            char[] invalidChars = Path.GetInvalidFileNameChars();
            string foundChars = string.Empty;
            for (int i = 0; i < invalidChars.Length; i++)
            {
                if (safeFileName.Contains(invalidChars[i]))
                {
                    foundChars = foundChars + " " + invalidChars[i];
                }
            }
            if (foundChars.Any())
            {
                //display the message

                WindowManager.Instance.ShowMessageBox(
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.JobNameNotValidCharsNotValid", "Text")
                    + foundChars);
                return false;
            }

            // Constructing a FileInfo rejects names that the character scan lets through; the
            // instance itself is not used.
            try
            {
                var info = new System.IO.FileInfo(safeFileName);
            }
            catch (Exception)
            {
                WindowManager.Instance.ShowMessageBox(
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.JobNameNotValid", "Text"));
                return false;
            }
            return true;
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
