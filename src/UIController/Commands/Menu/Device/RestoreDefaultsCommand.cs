/*
 * Restores either factory defaults or only the environment, chosen by the command parameter, and
 * then resets the device in the background. The confirmation text depends on the chosen mode. When
 * a device is set and temporary changes exist, it then offers to save them. The restore is
 * requested from the backup/restore manager; errors are reported as in RestoreAllCommand and
 * prevent the reset.
 */
using System;
using Common.Interfaces.Device;
using Managers;
using UIController.Base;
using System.Windows;
using UIController;
using BaseInterfaces;
using Managers.Enums;
using Managers.Commands;
using UIController.WindowsInterfaces;
using UIController.Commands.Menu.Device;
using UIController.Helpers;
using Managers.Exceptions;

namespace UIController.Commands.Menu.Device
{
    public class RestoreDefaultsCommand : OutOfSessionOrConfigurationSessionCommand
    {
        public RestoreDefaultsCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            bool defaultsWithJobs;
            // The parameter must be non-null, because ToString is called on it. Its text is parsed
            // as a bool: "True" or "true" selects factory defaults, and any text that does not
            // parse leaves defaultsWithJobs false, which selects Environment.
            bool.TryParse(parameter.ToString(), out defaultsWithJobs);
            // As in RestoreAllCommand, the base step runs before the confirmation, so it happens
            // even when the user answers No.
            base.customExecute(parameter);
            if(WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(defaultsWithJobs ?
                "PopupMessage.RestoreDefaultNotification" : "PopupMessage.RestoreDefaultEnvironmentNotification",
                "Text", ""), "", MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            // The configuration-session view of the synchronization manager is what exposes the
            // temporary-changes flag checked below.
            ISynchronizationManagerConfigurationSession sync = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager;

            // Unsaved configuration changes can be saved first; the restore goes on whatever the
            // answer, unless the save dialog is cancelled.
            if (CurrentDevice != null && sync.TemporaryChangesExistsOnDeviceAfterEnteringConfiguration)
            {
                MessageBoxResult result =  WindowManager.Instance.ShowMessageBox(
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.want to save this job configuration?", "Text", ""), "", MessageBoxButton.YesNo);

                switch (result)
                {
                    case MessageBoxResult.No:
                        // do no special handling.
                        break;
                    case MessageBoxResult.Yes:
                        // The job list dialog opens in SaveOnDevice mode, and a false result from
                        // ShowAsDialog counts as a cancelled save.
                        var cancel = !WindowManager.Instance.ShowAsDialog(typeof(Common.Interfaces.DialogWindows.IJobListDialogWindow), new object[] { false, false, Common.Enums.ConfigurationPopupType.SaveOnDevice });
                        if (cancel)
                        {
                            return;
                        }
                        else
                        {
                            break;
                        }
                    default:
                        throw new NotImplementedException();
                }
            }



            // option is assigned on both branches below, so option.Value cannot be read while
            // empty.
            Nullable<RestoreDefaultsOptionsEnum> option;
            // true maps to FactoryDefaults, false to Environment.
            if (defaultsWithJobs)
            {
                option = RestoreDefaultsOptionsEnum.FactoryDefaults;
            }
            else
            {
                option = RestoreDefaultsOptionsEnum.Environment;
            }

            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BackupRestoreManager.RestoreDefaults(option.Value);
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
            new Action( ()=> 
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
