/*
 * Starts liquid lens recalibration by opening the job list dialog, on the UI thread, in its
 * StartRecalibration mode; the command itself does no device work.
 */
using BaseInterfaces;
using Common.Interfaces.Device;
using Managers;
using Managers.Enums;
using System;
using System.Windows;
using UIController.Base;
using UIController.Commands;
using UIController.WindowsInterfaces;
using Managers.Exceptions;
using UIController.Helpers;
using Common.Interfaces.DialogWindows;
using Common.Enums;
using ApplicationDiagnostics;
using Managers.Commands;
using Utilities;
using ApplicationConfiguration;
using System.Windows.Controls;

namespace UIController.Commands
{
    public class LiquidLensRecalibrationCommand : LiquidLensRecalibrationCommandBase
    {
        public LiquidLensRecalibrationCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {

        }

        protected override void customExecute(object parameter)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The two false flags and the popup type form the dialog's argument array, and
                // their order must match what the dialog reads.
                WindowManager.Instance.ShowAsDialog(typeof(IJobListDialogWindow), new object[] {false, false, ConfigurationPopupType.StartRecalibration});

            }), null);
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
