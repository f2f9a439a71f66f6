using UIController.Base;
using Managers.Commands;
using BaseInterfaces.Enums;
using System.Windows;

namespace UIController.Commands.Menu.File
{
    /// <summary>
    /// Closes the main window; Exiting starts false and is left for other code to set.
    /// </summary>
    public class ExitCommand : BaseCommand
    {
        public bool Exiting { get; set; }

        public ExitCommand()
        {
            Exiting = false;
        }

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
