/*
 * Resets the device through the synchronization manager and then returns the UI to the startup
 * screen. The command parameter controls the prompts. Null asks the user to confirm first. True
 * skips the confirmation. False skips both the confirmation and the offer to save temporary
 * configuration changes. Manager exceptions are passed to the device-error helper and still lead
 * to the startup screen. Any other failure is logged and reported, and the UI stays where it is.
 * The command is disabled while a slave device is selected or when the user device is a simulator.
 */
using System;
using System.Windows;
using Common.Enums;
using Localization;
using Managers;
using Managers.Commands;
using Managers.Exceptions;
using UIController.Base;
using ApplicationDiagnostics;
using UIController.Helpers;
using Common.Interfaces.Device;
using Common.Interfaces.DialogWindows;

namespace UIController.Commands.Menu.Device
{
    public class ResetCommand : OutOfSessionOrConfigurationSessionCommand
    {
        #region Ctors

        public ResetCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// The parameter must be null or a boxed bool; any other type throws InvalidCastException
        /// at the cast below.
        /// </summary>
        protected override void customExecute(object parameter)
        {
            //Ask user about the choise
            bool askUser = false;
            // Retry stays true for both null and true, so only an explicit false suppresses the
            // save-changes prompt further down.
            bool retry = true;
            if (parameter == null)
            {
                askUser = true;
            }
            else if (!(bool)parameter)
            {
                retry = false;
            }
            // Because of short-circuit evaluation, the confirmation box only appears when askUser
            // is true, and answering No ends the command before the device is touched.
            if (askUser && (WindowManager.Instance.ShowMessageBox(
               WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ResetConfirmation.Text", "Text"),
               WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ResetConfirmation.Title", "Text"),
               MessageBoxButton.YesNo) == MessageBoxResult.No))
            {
                return;
            }

            //Is real demand?
            if (CurrentDevice != null)
            {
                //Check if current device job is different from current PT job
                if (retry && WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.TemporaryChangesExistsOnDeviceAfterEnteringConfiguration)
                {
                    // This prompt only appears when a current device exists, retry is true and the
                    // synchronization manager reports temporary changes made since entering
                    // configuration.
                    MessageBoxResult result = WindowManager.Instance.ShowMessageBox(
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.want to save this job configuration?", "Text"), "",
                        MessageBoxButton.YesNo);
                    switch (result)
                    {
                        case MessageBoxResult.No:
                            break;
                        case MessageBoxResult.Yes:
                            #region Saveconfigroutine
                            // The job list dialog opens in SaveOnDevice mode; whatever the user
                            // does there, the reset below still runs afterwards.
                            WindowManager.Instance.ShowAsDialog(typeof(IJobListDialogWindow),
                                    new object[] { false, false, ConfigurationPopupType.SaveOnDevice });
                            #endregion
                            break;
                    }
                }
            }

            //Reset
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Reset();
            }
            catch (ManagersException managersException)
            {
                // After the helper handles a ManagersException, execution falls through to the
                // startup navigation, unlike the generic failure path below.
                DeviceSelectionHelper.ManageException(managersException);
            }
            catch (Exception exception)
            {
                //Log error
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, exception.ToString());
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ResetFailure.Text", "Text"),
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.EnvironmentChanged.Title", "Text"));
                // Any other failure stops here, so no navigation happens.
                return;
            }

            //Go to start screen
            try
            {
                // The reset has already run at this point, so navigation errors are only logged.
                WindowManager.Instance.GoToStartup(true);
            }
            catch (Exception ex2)
            {
                //Log error
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex2.ToString());
            }
        }


        /// <summary>
        /// The command is disabled when a slave device is selected, or when a current device exists
        /// and the synchronization manager's user device is a simulator; otherwise the base class
        /// decides.
        /// </summary>
        protected override bool customCanExecute(object parameter)
        {
            if (CurrentSlaveDevice != null)
            {
                //Disable command
                return false;
            }
            if (CurrentDevice != null)
            {
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsSimulator)
                {
                    return false;
                }
            }
            return base.customCanExecute(parameter);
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
