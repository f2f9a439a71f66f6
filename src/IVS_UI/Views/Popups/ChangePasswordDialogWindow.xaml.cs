/*
 * Password change popup over its own ChangePasswordViewModel, closed by the view model's
 * RequestClose while loaded, or by Cancel with a false dialog result.
 */
using System.Windows;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for ChangePasswordDialogWindow.xaml
    /// </summary>
    public partial class ChangePasswordDialogWindow : BasePopup, IChangePasswordDialogWindow
    {
        public ChangePasswordDialogWindow()
        {
            InitializeComponent();
            DataContext = new ChangePasswordViewModel();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        /// <summary>
        /// The command receives the routed event arguments themselves, not a value read from the
        /// control.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((ChangePasswordViewModel)DataContext).PasswordChangeCommand.Execute(e);
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close(false);
        }
    }
}
