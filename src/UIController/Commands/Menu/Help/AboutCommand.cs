/*
 * Command that opens the about box as a dialog, passing the product name with full version info
 * and the description joined by one space.
 */
using System;
using System.Windows.Input;
using UIController.Base;
using UIController.WindowsInterfaces;

namespace UIController.Commands.Menu.Help
{
    public class AboutCommand : ICommand
    {
        #region ICommand Implementations

        public void Execute(object parameter)
        {
            WindowManager.Instance.ShowAsDialog(typeof(IAboutBox), WindowManager.Instance.UIControllerComponent.VersionManager.BundleProductNameWithFullVersionInfo + " " + WindowManager.Instance.UIControllerComponent.VersionManager.Description);
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

    	/// <summary>
    	/// Starts with an empty delegate so it is never null. It is never raised, since CanExecute
    	/// always returns true.
    	/// </summary>
    	public event EventHandler CanExecuteChanged = delegate { };

		#endregion
    }
}
