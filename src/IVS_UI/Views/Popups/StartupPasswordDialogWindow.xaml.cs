/*
 * Password prompt shown at startup, with no user given. It binds a new
 * StartupEnterPasswordViewModel and forwards the password box's change and key-down events to that
 * view model's commands as their raw event args. Cancel closes the popup with false.
 */
using System.Windows;
using System.Windows.Input;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for StartupPasswordDialogWindow.xaml
    /// </summary>
    public partial class StartupPasswordDialogWindow : BasePopup, IStartupPasswordDialogWindow
    {
        public StartupPasswordDialogWindow()
        {
            InitializeComponent();
            DataContext = new StartupEnterPasswordViewModel();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        /// <summary>
        /// The cast expects DataContext to still be the view model set in the constructor.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((StartupEnterPasswordViewModel)DataContext).PasswordChangeCommand.Execute(e);
        }

        private void OnPasswordKeyDown(object sender, KeyEventArgs e)
        {
            ((StartupEnterPasswordViewModel)DataContext).KeyDownCommand.Execute(e);
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close(false);
        }
    }
}
