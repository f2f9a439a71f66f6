/*
 * Returns the application to its startup view. customExecute runs the base step and then queues
 * GoToStartup through a delegate's BeginInvoke, so the command returns before navigation happens;
 * navigation errors are only logged. The command is always enabled and needs Monitor level.
 */
using UIController.Base;
using BaseInterfaces.Enums;
using System.IO;
using Managers;
using Managers.Exceptions;
using ApplicationConfiguration;
using Common.Interfaces.Device;
using Managers.Commands;
using UIController.Helpers;
using Microsoft.Win32;

namespace UIController.Commands.Menu.File
{
    public class GettingStartedCommand : UserOnDeviceCommand
    {
        public GettingStartedCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override bool customCanExecute(object parameter)
        {
            // Always enabled; the base class's check is not consulted.
            return true;
        }

        protected override void customExecute(object parameter)
        {
            base.customExecute(parameter);
            // BeginInvoke runs the lambda on a thread-pool thread and EndInvoke is never called,
            // so exceptions must be caught inside the lambda.
            new System.Action(() =>
            {
                try
                {
                    WindowManager.Instance.GoToStartup(true);
                }
                catch (System.Exception ex)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, ex.ToString());
                }
            }).BeginInvoke(null, null);
        }

        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        public override UserClassTypesEnum RequiredUserLevel
        {
            get { return UserClassTypesEnum.Monitor; }
        }

        protected override void concreteClassCustomDispose()
        {
        }
    }
}
