/*
 * Refreshes the job lists and then opens the job list dialog in save-on-device mode. The refresh
 * runs first for the user device and, when that device is a master, for each cluster slave. Any
 * failure stops the sequence before the dialog appears. customExecute starts this work through
 * BeginInvoke and returns without waiting, then sets keyboard focus on the main window through the
 * dispatcher. The final flag passed to the dialog depends on whether a user slave device is
 * present.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Common.Enums;
using Common.Interfaces.Device;
using Managers;
using Managers.Commands;
using Managers.Exceptions;
using UIController.Base;
using UIController.Helpers;


namespace UIController.Commands.Menu.File.Save
{
    public class OpenSaveJobOnDeviceDialogCommand : MonitorIdleOrConfigurationOfflineSessionCommand
    {
        #region Constructor
        public OpenSaveJobOnDeviceDialogCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        #endregion

        #region Override Methods
        /// <summary>
        /// Adds no condition of its own, so this command can run exactly when the base command
        /// allows it.
        /// </summary>
        protected override bool customCanExecute(object parameter)
        {
            return base.customCanExecute(parameter);
        }

        protected override void customExecute(object parameter)
        {                        
            // BeginInvoke runs the delegate asynchronously, so the focus call below can run before
            // or while the refresh and the dialog happen.
            new Action(() =>
                           {
                               // Refreshing the job list               
                               try
                               {
                                   WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.RefreshJobList();
                               }
                               catch (ManagersException exception)
                               {
                                   // Manager-level failures go to the device selection helper
                                   // instead of the generic popup. Either catch returns before any
                                   // slave refresh or dialog.
                                   DeviceSelectionHelper.ManageException(exception);
                                   return;
                               }
                               catch (Exception)
                               {
                                   WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotRefreshJobList","Text", string.Empty));
                                   return;
                               }

                               #region refresh all connected slave

                               // Only a master has cluster slaves to refresh. Each slave is cast
                               // to ISlave to read the cluster identifier that RefreshJobListSlave
                               // takes.
                               if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsMaster)
                               {
                                   foreach (var clusterSlave in WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster.ClusterSlaves)
                                   {
                                       try
                                       {
                                           WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.RefreshJobListSlave(((Common.Interfaces.ISlave)clusterSlave).Theorical.ClusterIdentifier);
                                       }
                                       catch (Exception exception)
                                       {
                                           WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, exception.ToString());
                                           WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotRefreshJobList", "Text", string.Empty));
                                           // The first failing slave is logged and shows the same
                                           // message as a user-device failure, then ends the
                                           // sequence. Later slaves are not refreshed and the
                                           // dialog does not open.
                                           return;
                                       }
                                   }
                               }

                               #endregion

                               // Showing the popup
                               WindowManager.Instance.ShowAsDialog(typeof(Common.Interfaces.DialogWindows.IJobListDialogWindow), false, WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice != null, ConfigurationPopupType.SaveOnDevice);
                           })
                .BeginInvoke(null, null);

            //setting focus to main window
            Application.Current.Dispatcher.Invoke(new Action(() => { FocusManager.SetFocusedElement(Application.Current.MainWindow, Application.Current.MainWindow); }));
        }

        /// <summary>
        /// Gives the base command the shared managers of the UI controller component.
        /// </summary>
        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        /// <summary>
        /// Holds no resources of its own to release.
        /// </summary>
        protected override void concreteClassCustomDispose()
        {
        }
        #endregion
    }
}
