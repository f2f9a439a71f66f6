/*
 * Starts a configuration session on a new job that is based on the device's default job.
 * customExecute runs on the UI dispatcher. A master or slave device must first be confirmed for
 * standalone use, and a temporary current job needs a second confirmation; both questions come
 * before anything changes. Any existing session is disconnected and the device is selected again.
 * The role is changed to standalone if needed, and then a configuration session opens on the
 * default job and the configuration view is shown. The command is disabled while the device has a
 * last monitor mode, and the required user level depends on the device's role.
 */
using UIController.Base;
using Managers.Commands;
using BaseInterfaces.Enums;
using System.IO;
using UIController.WindowsInterfaces;
using Managers;
using Managers.Exceptions;
using Common.Interfaces.Device;
using UIController.Helpers;
using System.Windows;

namespace UIController.Commands.Menu.File.New
{
    public class NewJobCommand : UserOnDeviceCommand
    {

        public NewJobCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                // Set only after the user accepts standalone use; the role change happens later,
                // after the device is reselected.
                bool _changeDeviceRole = false;

                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsMaster ||
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsSlave)
                {
                    // Answering No leaves the device and its session untouched.
                    if (WindowManager.Instance.ShowMessageBox(
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SetupStandAloneQuestion"),
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention"),
                                System.Windows.MessageBoxButton.YesNo)
                        == System.Windows.MessageBoxResult.No)
                    {
                        return;
                    }
                    _changeDeviceRole = true;
                }

                // The first job flagged IsDefault becomes the base; if none is flagged, null is
                // passed to StartConfigurationSessionOnJob.
                IJobListItem selectedBaseConfiguration = null;
                foreach (var baseConfiguration in WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.JobsList)
                {
                    if (baseConfiguration.IsDefault)
                    {
                        selectedBaseConfiguration = baseConfiguration;
                        break;
                    }
                }

                // The second question is asked only for a temporary current job; answering No
                // aborts before any disconnect.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.CurrentJobListItem.IsTemporary &&
                    WindowManager.Instance.ShowMessageBox(
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ConfigurationWillBeChanged"),
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention"),
                                System.Windows.MessageBoxButton.YesNo)
                        == System.Windows.MessageBoxResult.No)
                {
                    return;
                }

                IIVSDevice _previousDevice;
                Managers.ISynchronizationInformationExtended setupInformation;
                BaseInterfaces.IImageAcquisitionRecipeBase imageAcquisition;

                // A session in progress is closed and the same device is selected again before any
                // role change or new session; a failure in either step ends the command.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType != null)
                {
                    _previousDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;

                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect(false);
                    }
                    catch (System.Exception ex)
                    {
                        DeviceSelectionHelper.ManageException(ex);
                        return;
                    }

                    if (!DeviceSelectionHelper.SetUserDevice(_previousDevice))
                    {
                        return;
                    }
                }

                // The role change runs after the reselect, so it acts on the freshly selected
                // device.
                if (_changeDeviceRole)
                {
    
                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceRole(BaseInterfaces.Enums.EnumDeviceRole.Standalone, out setupInformation);
                        
                    }
                    catch (ManagersException me)
                    {
                        // On a manager error the device is disconnected first and the error is
                        // reported afterwards. If the disconnect itself fails, only the disconnect
                        // error is reported.
                        try
                        {
                            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.Disconnect(false);
                        }
                        catch (System.Exception ex)
                        {
                            DeviceSelectionHelper.ManageException(ex);
                            return;
                        }

                        DeviceSelectionHelper.ManageException(me);
                        return;
                    }
                    catch (System.Exception ex)
                    {
                        // Other errors are logged and shown as a generic failure, without a
                        // disconnect.
                        WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot change role: " + ex.ToString());
                        WindowManager.Instance.ShowMessageBox(
                                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SetupMasterFailure")
                                );
                        return;
                    }

                    // Information returned by the role change goes to the helper; the variable is
                    // then overwritten by StartConfigurationSessionOnJob.
                    IJobInformationHelper.ManageIJobInformation(setupInformation);
                }
                var devIndex = (int)ConfigurationViewModel.ViewMode.Master;
                // The master view slot is cleared before the session starts and is filled only if
                // the start succeeds.
                WindowManager.Instance.ResetContentPlaceholder(null, false, null, devIndex, null);
                if (!DeviceSelectionHelper.StartConfigurationSessionOnJob(selectedBaseConfiguration, false, out setupInformation, out imageAcquisition))
                {
                    return;
                }

                // The configuration view receives the image acquisition and setup information
                // produced by the session start.
                WindowManager.Instance.SetContentPlaceholder(
                    typeof(IConfigurationView),
                    false, imageAcquisition,
                    devIndex,
                    setupInformation);
            }));
        }

        protected override bool customCanExecute(object parameter)
        {
            // Disabled while the user device records a last monitor mode; with no user device, the
            // base class decides.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
            {
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.LastDeviceMonitorMode != null)
                {
                    return false;
                }
            }
            return base.customCanExecute(parameter);
        }

        public override UserClassTypesEnum RequiredUserLevel
        {
            get
            {
                // Example: with no current device, or with a master, InstallerBasic is required;
                // any other device needs only Monitor.
                if (this.CurrentDevice == null)
                {
                    return UserClassTypesEnum.InstallerBasic;
                }

                if (this.CurrentDevice.IsMaster)
                {
                    return UserClassTypesEnum.InstallerBasic;
                }
                else
                {
                    return UserClassTypesEnum.Monitor;
                }
            }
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
