/*
 * Refreshes the synchronization manager's job list and then opens the job list dialog in
 * single-device configuration mode. The dialog opens only after a successful refresh. The command
 * requires Monitor level and is disabled while a slave device is current.
 */
using System;
using UIController.Base;

using Common.Enums;
using Common.Helpers;
using Common.Interfaces.Device;

using Managers;
using BaseInterfaces.Enums;
using Managers.Exceptions;
using BaseInterfaces;


namespace UIController.Commands.Menu.File.Configuration
{
    public class SingleDeviceConfigurationCommand : Managers.Commands.UserOnDeviceCommand
    {
        public SingleDeviceConfigurationCommand(Common.Interfaces.Device.IIVSDevice currentDevice) : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            // The job list refresh and the dialog both run synchronously on the UI dispatcher, so
            // the caller blocks until the dialog closes.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action
                (
                    delegate
                    {
                        try
                        {
                            // The ManagersException catch must stay before the general Exception
                            // catch, because C# rejects a general catch placed ahead of a more
                            // specific one. Both catches return, so a failed refresh never reaches
                            // the dialog.
                            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.RefreshJobList();
                        }
                        catch (ManagersException exc)
                        {
                            Helpers.DeviceSelectionHelper.ManageException(exc);
                            return;
                        }
                        catch (Exception)
                        {
                            // Failures other than ManagersException skip the shared helper and
                            // only show a translated cannot-refresh message.
                            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotRefreshJobList", "Text", ""));
                            return;
                        }

                        // The job list opens in single-device configuration mode.
                        WindowManager.Instance.ShowAsDialog(typeof(Common.Interfaces.DialogWindows.IJobListDialogWindow), false, false, ConfigurationPopupType.SingleDeviceConfiguration);
                    }
                )
            );
        }
                 
        /// <summary>
        /// Disabled while a slave device is current; single-device configuration applies only to
        /// the device itself.
        /// </summary>
        protected override bool customCanExecute(object parameter)
        {
            if (CurrentSlaveDevice != null)
                return false;
    
            return base.customCanExecute(parameter);
        }
                       
        public override UserClassTypesEnum RequiredUserLevel
        {
            get { return UserClassTypesEnum.Monitor; }
        }
       
        /// <summary>
        /// Returns the same Managers instance that the execute body reaches through WindowManager.
        /// </summary>
        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        protected override void concreteClassCustomDispose()
        {
            
        }
    }
}
