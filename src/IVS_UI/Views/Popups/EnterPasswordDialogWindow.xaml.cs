/*
 * Asks for a user's password. The constructor binds a new EnterPasswordViewModel holding the user,
 * and the password box's change and key-down events reach that view model's commands as their raw
 * event args. Cancel closes with false.
 */
using System.Windows;
using System.Windows.Input;
using BaseInterfaces;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for EnterPasswordDialogWindow.xaml
    /// </summary>
    public partial class EnterPasswordDialogWindow : BasePopup, IEnterPasswordDialogWindow
    {
        public EnterPasswordDialogWindow(IUser user)
        {
            InitializeComponent();
            DataContext = new EnterPasswordViewModel { NewUser = user };
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        /// <summary>
        /// The cast relies on DataContext still being the view model set in the constructor.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((EnterPasswordViewModel)DataContext).PasswordChangeCommand.Execute(e);
        }

        private void OnPasswordKeyDown(object sender, KeyEventArgs e)
        {
            ((EnterPasswordViewModel)DataContext).KeyDownCommand.Execute(e);
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close(false);
        }
    }
}
