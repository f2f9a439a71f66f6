/*
 * Resets the device's diagnostics counters through the synchronization manager after the user
 * confirms with OK. It declares InstallerBasic as its required user level, and device errors go to
 * ManageException.
 */
using System;
using Managers.Commands;
using Managers;
using UIController.Base;
using Common.Interfaces.Device;
using System.Windows;
using UIController.Helpers;
using BaseInterfaces.Enums;

namespace UIController.Commands.Menu.Device
{
    public class ResetDiagnosticsCommand : UserOnDeviceCommand
    {
        public ResetDiagnosticsCommand(IIVSDevice currentDevice) : base(currentDevice)
        {
        }


        protected override void customExecute(object parameter)
        {
            var msg = WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ResetDiagnostics", "Text", "");
            var userAnswer = WindowManager.Instance.ShowMessageBox(msg, "", MessageBoxButton.OKCancel);
            // Any answer other than OK, including closing the box, leaves the counters untouched.
            if (userAnswer != MessageBoxResult.OK) return;
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ResetDiagnosticsCounters();
            }
            catch (Exception ex)
            {
                // The error is handled here and the method ends normally; no success message is
                // shown on either path.
                DeviceSelectionHelper.ManageException(ex);
            }
        }
        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }
        public override UserClassTypesEnum RequiredUserLevel
        {
            get
            {
                return UserClassTypesEnum.InstallerBasic;
            }
        }

        protected override void concreteClassCustomDispose()
        {
        }
    }

}
