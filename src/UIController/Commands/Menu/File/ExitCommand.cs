using UIController.Base;
using Managers.Commands;
using BaseInterfaces.Enums;
using System.Windows;

namespace UIController.Commands.Menu.File
{
    /// <summary>
    /// Closes the main window. Exiting is true while any ExitCommand (the menu's or the main
    /// window's) closes it, so the window tells that close apart from the user's.
    /// </summary>
    public class ExitCommand : BaseCommand
    {
        public static bool Exiting { get; set; }

        protected override bool customCanExecute(object parameter)
        {
            return base.customCanExecute(parameter);
        }

        protected override void customExecute(object parameter)
        {
            base.customExecute(parameter);
            WindowManager.Instance.CloseMainWindow(this);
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
