/*
 * Edits focus autolearn settings through the single static
 * FocusAutolearnDialogWindowViewModel.Current, not through a view model of its own. Opening the
 * dialog subscribes and resets that shared view model. OK confirms the settings and closes with
 * true; Cancel cancels them and closes with false. Any close, including the window's X, calls
 * OnWindowClosed through the Closed handler.
 */
using System;
using System.Windows;
using Common.Interfaces.DialogWindows;
using UIController.ViewModels.Base;
using UIController.ViewModels.CodeAutolearn;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for FocusAutolearnDialogWindow.xaml
    /// </summary>
    public partial class FocusAutolearnDialogWindow : BasePopup, IFocusAutolearnDialogWindow
    {
        public FocusAutolearnDialogWindow()
        {
            InitializeComponent();
            // The dialog shares the static Current view model, subscribed and reset before the
            // window is shown.
            DataContext = FocusAutolearnDialogWindowViewModel.Current;
            // Current outlives each window, so every new dialog subscribes it again and clears
            // what the last one left before showing.
            FocusAutolearnDialogWindowViewModel.Current.Subscribe();
            FocusAutolearnDialogWindowViewModel.Current.ResetView();
            Closed += (sender, e) => FocusAutolearnDialogWindowViewModel.Current.OnWindowClosed();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            FocusAutolearnDialogWindowViewModel.Current.ConfirmFocusAutolearnSettings();
            Close(true);
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            FocusAutolearnDialogWindowViewModel.Current.CancelFocusAutolearnSettings();
            Close(false);
        }
    }
}
