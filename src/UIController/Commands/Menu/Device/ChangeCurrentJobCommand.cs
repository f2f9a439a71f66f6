/*
 * Refreshes the job list from the device, then opens the job list dialog in ChangeConfiguration
 * mode. The dialog opens only when at least one stored job is not temporary; otherwise a "not
 * saved job" message is shown instead. A refresh failure ends the command early: a
 * ManagersException is handed to DeviceSelectionHelper, and any other exception produces a generic
 * translated message.
 */
using System;
using UIController.Base;
using System.Linq;
using Common.Enums;
using Common.Interfaces.DialogWindows;
using Managers;
using Managers.Commands;
using Managers.Exceptions;

namespace UIController.Commands.Menu.Device
{
    /// <summary>
    /// Command for changing jobs. The command shows the Job list view
    /// </summary>
    public class ChangeCurrentJobCommand : OutOfSessionOrMonitorSessionCommand
    {
        public ChangeCurrentJobCommand(Common.Interfaces.Device.IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            try
            {
                // The refresh must come first so that the JobsList checked below reflects the
                // device.
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.RefreshJobList();
            } 
            catch (ManagersException ex)
            {
                Helpers.DeviceSelectionHelper.ManageException(ex);
                return;
            }
            catch (Exception)
            {
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotRefreshJobList"));
                return;
            }

            // Temporary jobs do not count. An empty list, or one holding only temporary jobs,
            // leads to the NotSavedJob message.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.JobsList.Any(s => !s.IsTemporary))
            {
                WindowManager.Instance.ShowAsDialog(
                    typeof(IJobListDialogWindow), false, false, ConfigurationPopupType.ChangeConfiguration);
            }
            else
            {
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.NotSavedJob"));
            }
        }
        /// <summary>
        /// Monitor is the user level required for this command.
        /// </summary>
        public override BaseInterfaces.Enums.UserClassTypesEnum RequiredUserLevel
        {
            get { return BaseInterfaces.Enums.UserClassTypesEnum.Monitor; }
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
