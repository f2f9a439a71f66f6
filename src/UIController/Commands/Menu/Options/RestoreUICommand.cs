/*
 * Restores the current user interface through the window manager. The command declares
 * InstallerBasic as its required user level, and its Execute ignores the parameter.
 */
using System.Windows.Input;
using Managers;
using BaseInterfaces;
using Managers.Commands;
using UIController.WindowsInterfaces;
using UIController.Base;
using BaseInterfaces.Enums;
using Common.Interfaces.Device;

namespace UIController.Commands.Menu.Options
{
    class RestoreUICommand : UserOnDeviceCommand, ICommand
    {
        public RestoreUICommand(IIVSDevice currentDevice) : base(currentDevice)
        {
        }

        #region ICommand Members

        public void Execute(object parameter)
        {
            WindowManager.Instance.RestoreCurrentUI();
        }

        #endregion
        protected override bool customCanExecute(object parameter)
        {
            // Returns true without calling the base checks, so no device or session state affects
            // availability here.
            return true;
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
