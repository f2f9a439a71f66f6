/*
 * Toggles password protection for the current user and then notifies static listeners. Execute
 * reads the current state from the user manager and writes its opposite, while CanExecute asks the
 * same manager whether the toggle is allowed for that user.
 */
using System;
using System.Windows.Input;
using UIController.Base;

namespace UIController.Commands.Menu.Options.UsersManagement  
{
    public class EnabledPasswordCommand : ICommand
    {
        public static event Action RiseIsPasswordEnabled;


        public void Execute(object parameter)
        {
            var isPasswordEnabled = WindowManager.Instance.UIControllerComponent.Managers.UserManager.IsPasswordEnabledForUser(WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser);
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.EnableDisablePasswordForUser(WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser,!isPasswordEnabled);

            // The static event carries no arguments, so listeners have to query the user manager
            // for the new state after each toggle.
            if (RiseIsPasswordEnabled != null)
            {
                RiseIsPasswordEnabled();
            }
        }

        public bool CanExecute(object parameter)
        {
           return WindowManager.Instance.UIControllerComponent.Managers.UserManager.CanEnableDisablePasswordForUser(WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser);
        }

        public event EventHandler CanExecuteChanged;
    }
}
