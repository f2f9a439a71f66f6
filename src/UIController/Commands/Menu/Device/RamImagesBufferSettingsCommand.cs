/*
 * Shows the images held in the device RAM buffer. Inside a configuration session it asks the
 * synchronization manager for the buffer files. It passes a SavedImages folder under the common
 * application data folder and the configured maximum RAM images size, then hands the returned file
 * names to the RAM images buffer popup.
 */
using System;
using System.Collections.Generic;
using Common.Interfaces.Device;
using UIController.Base;
using UIController.WindowsInterfaces;
using System.Windows;
using Managers;
using Managers.Enums;
using System.IO;
using ApplicationConfiguration;
using UIController.ViewModels;
using System.Windows.Controls;
using Utilities;
using BaseInterfaces;
using Managers.Commands;
using UIController.Helpers;
using ApplicationDiagnostics;
using Managers.Exceptions;

namespace UIController.Commands.Menu.Device
{
    class RamImagesBufferSettingsCommand : ConfigurationSessionCommand
    {
        public RamImagesBufferSettingsCommand(IIVSDevice currentDevice) : base(currentDevice)
        {
        }
        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }
        protected override void customExecute(object parameter)
        {
            IList<string> fileNames = null;
            try
            {
                // The setting is unboxed straight to int, so it must be stored as an int.
                // fileNames is filled only through the out parameter and stays null if the call
                // throws.
                getManagers().SynchronizationManager.GetRamImageBufferFiles(
                    Path.Combine(new VersionManager().CommonApplicationDataFolder, "SavedImages"),
                    (int)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.MaxImagesInRamSize),
                     out fileNames);
            }
            catch (ManagersException mex)
            {
                // A managers error goes to the shared handler, and any other error is logged and
                // shown as a generic failure; in both cases the popup is not opened.
                DeviceSelectionHelper.ManageException(mex);
                return;
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex.ToString());
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.GetRamImageBufferZipFile failed.", "Text", ""));
                return;
            }

            try
            {
                // The file name list is the popup's only argument, and the local reference is
                // dropped once the dialog returns.
                WindowManager.Instance.ShowAsDialog(typeof(IRamImagesBufferPopup), new object[] { fileNames });
                fileNames = null;
            }
            catch (Exception ex)
            {
                // Every exception raised while showing the popup is logged in full and then
                // reported with the same message.
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex.ToString());
                // When there is insufficient space to save all the images in ram - popup the suitable warning to the user
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.RamImagesBufferInsufficientMemorySaving", "Text", ""));
            }
        }
        protected override void concreteClassCustomDispose()
        {
        }
    }
}
