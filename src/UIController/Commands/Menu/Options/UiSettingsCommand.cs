/*
 * Opens the UI settings window as a dialog, passing the command parameter through as its only
 * argument; the command is always enabled.
 */
using System;
using System.Windows.Input;
using Common.Interfaces.DialogWindows;
using UIController.Base;
using UIController.WindowsInterfaces;

namespace UIController.Commands.Menu.Options
{
    public class UiSettingsCommand : ICommand
    {
        /// <summary>
        /// This event is declared to satisfy ICommand; nothing in this class raises it.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            WindowManager.Instance.ShowAsDialog(typeof(IUISettingsWindow), new object[] { parameter });
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }
    }
}
