/*
 * Opens a job stored on the device by refreshing the device job list through the synchronization
 * manager and then showing the job list dialog in OpenFromDevice mode. The work runs on the WPF
 * dispatcher, and the caller is blocked until it ends. If the refresh fails, an error is reported
 * and the dialog is not opened. The command declares Monitor as its required user class and is
 * disabled while a slave device is selected.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using ApplicationConfiguration;
using BaseInterfaces.Enums;
using Common.Interfaces.DialogWindows;
using Common.Interfaces.Device;
using DomainObjectsInterfaces;
using Localization;
using Managers;
using Managers.Commands;
using Managers.Exceptions;
using UIController.Base;
using ApplicationDiagnostics;
using Common.Enums;
using UIController.Helpers;
using UIController.WindowsInterfaces;

namespace UIController.Commands.Menu.File.Open
{
    public class OpenJobFromDeviceCommand : UserOnDeviceCommand
    {
        #region Ctors

        public OpenJobFromDeviceCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        #endregion

        #region Public methods

        protected override void customExecute(object parameter)
        {
            // Dispatcher.Invoke runs the lambda on the UI thread and does not return to the caller
            // until the lambda has finished.
            Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                    {
                        //Select the job
                        try
                        {
                            // The list must be refreshed first so that the dialog shows the
                            // device's current jobs.
                            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.RefreshJobList();
                        }
                        catch (ManagersException managersException)
                        {
                            // Manager errors go to the shared device-error helper, and any other
                            // error gets a generic translated message; both paths return before
                            // the dialog opens.
                            DeviceSelectionHelper.ManageException(managersException);
                            return;
                        }
                        catch (Exception)
                        {
                            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotRefreshJobList", "Text"));
                            return;
                        }

                        //Exiting from screen. Cannot step back
                        WindowManager.Instance.ShowAsDialog(typeof(IJobListDialogWindow), new object[] { false, false, ConfigurationPopupType.OpenFromDevice });
                    }));
        }

        protected override bool customCanExecute(object parameter)
        {
            // The command is unavailable with a slave device selected; otherwise the base class
            // decides.
            if (CurrentSlaveDevice != null)
            {
                //Disable command
                return false;
            }

            return base.customCanExecute(parameter);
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
