/*
 * Restores the device to factory defaults after a Yes/No confirmation, then resets the device in
 * the background. A managers error goes to ManageException, and any other error is logged and
 * shown as a restore failure; in either case no reset follows.
 */
using System;
using System.Linq;
using Common.Interfaces.Device;
using Managers;
using UIController.Base;
using System.Windows;
using Managers.Commands;
using UIController.WindowsInterfaces;
using UIController.Helpers;
using Managers.Exceptions;
using Managers.Enums;

namespace UIController.Commands.Menu.Device
{
    public class RestoreAllCommand : OutOfSessionOrConfigurationSessionCommand
    {
        public RestoreAllCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            // Runs before the confirmation, so the base step happens even if the user then answers
            // No.
            base.customExecute(parameter);
            if (WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate
                ("PopupMessage.RestoreAllNotification", "Text", ""), "", MessageBoxButton.YesNo) == MessageBoxResult.No) return;
            try
            {
                // Always FactoryDefaults here, whereas RestoreDefaultsCommand chooses between this
                // and Environment from its parameter.
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BackupRestoreManager.RestoreDefaults(RestoreDefaultsOptionsEnum.FactoryDefaults);
            }
            catch (ManagersException mex)
            {
                DeviceSelectionHelper.ManageException(mex);
                return;
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, ex.ToString());
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.RestoreDefaultsFailure", "Text", ""),
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.Title", "Text", ""));
                return;
            }
            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.RestoreDefaultsSuccess", "Text", ""),
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text", ""), MessageBoxButton.OK);

            // BeginInvoke runs the reset on a thread-pool thread, so this method returns without
            // waiting; the reset command receives false as its parameter.
            new Action(() =>
            {
                new ResetCommand(CurrentDevice).Execute(false);
            }).BeginInvoke(null, null);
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
