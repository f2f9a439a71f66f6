/*
 * Code-behind for a modal photometry autolearn dialog that works on the shared view model instance
 * PhotometryAutolearnDialogWindowViewModel.Current rather than a fresh one. The constructor makes
 * that instance the DataContext, subscribes it and initializes the view. Loading removes the
 * title-bar system menu and connects the view model's RequestClose to Close(bool); unloading
 * disconnects it. The OK and Cancel buttons queue a confirm or cancel call on the view model and
 * then Close(true). Close(true) records the result, tells the view model the window closed and
 * queues the real window close.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Common.Interfaces.DialogWindows;
using UIController.ViewModels.Base;
using UIController.ViewModels.CodeAutolearn;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for PhotometryAutolearnDialogWindow.xaml
    /// </summary>
    public partial class PhotometryAutolearnDialogWindow : BasePopup, IPhotometryAutolearnDialogWindow
    {
        /// <summary>
        /// Win32 index passed to GetWindowLong/SetWindowLong to read or write the window style
        /// bits.
        /// </summary>
        private const int GWL_STYLE = -16;
        /// <summary>
        /// Win32 style bit that gives the title bar its system menu and close button.
        /// </summary>
        private const int WS_SYSMENU = 0x80000;
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        public PhotometryAutolearnDialogWindow()
        {
            this.InitializeComponent();
            this.PreviewKeyDown += PhotometryAutolearnDialogWindow_PreviewKeyDown;
            this.KeyDown += PhotometryAutolearnDialogWindow_KeyDown;
            this.DataContext = PhotometryAutolearnDialogWindowViewModel.Current;
            PhotometryAutolearnDialogWindowViewModel.Current.Subscribe();
            PhotometryAutolearnDialogWindowViewModel.Current.InitView();
            this.Loaded += OnPopupLoaded;
            this.Unloaded += OnPopupUnloaded;
        }

        private void OnPopupUnloaded(object sender, RoutedEventArgs e)
        {
            PhotometryAutolearnDialogWindowViewModel.Current.RequestClose -= Close;
            var ivsPopupViewModelBase = (this.DataContext as IvsPopupViewModelBase);
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose -= Close;
            }
        }

        private void OnPopupLoaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            // This runs in Loaded because the window handle is needed here. It clears only the
            // WS_SYSMENU bit and keeps the other style bits. Example: a style of 0x16CF0000
            // becomes 0x16C70000, which hides the close button and the system menu.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);

            PhotometryAutolearnDialogWindowViewModel.Current.RequestClose +=Close;
            var ivsPopupViewModelBase = (this.DataContext as IvsPopupViewModelBase);
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose += Close;
            }
        }

        private void PhotometryAutolearnDialogWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking Return as handled in the tunnelling phase stops Enter from reaching the
            // dialog's controls, so it cannot trigger a default button.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
               
            }
        }

        private void PhotometryAutolearnDialogWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                
            }
        }

        /// <summary>
        /// Only the first result is kept: a second call finds DialogResult already set and leaves
        /// it. In WPF, setting DialogResult on a window shown with ShowDialog also starts closing
        /// it.
        /// </summary>
        private void Close(bool dialogResult)
        {
            if (DialogResult == null)
            {
                DialogResult = dialogResult;
            }

            PhotometryAutolearnDialogWindowViewModel.Current.OnWindowClosed();

            //  We have to call asynchronously because of problems with falg ‘Deferred garbage collection’ in WPF Windows.
            //       http://stackoverflow.com/questions/3915312/c-sharp-wpf-window-close-called-but-not-closing
            Dispatcher.BeginInvoke(new System.Action(Close));
        }

        private void OnClose()
        {
            Dispatcher.BeginInvoke(new System.Action(Close));
        }


        /// <summary>
        /// The work is queued on the dispatcher so the click handler returns first. The settings
        /// are confirmed before Close(true) runs.
        /// </summary>
        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    PhotometryAutolearnDialogWindowViewModel.Current.ConfirmPhotometryAutolearnSettings();
                   
                    Close(true);
                }));
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Cancel drops the changes through the view model, then closes with the same true
            // result that OK uses.
            Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    PhotometryAutolearnDialogWindowViewModel.Current.CancelPhotometryAutolearnSettings();
                    Close(true);
                }));
        }












        /// <summary>
        /// Explicit interface implementation that forwards to Window.ShowDialog and returns its
        /// dialog result.
        /// </summary>
        bool? IPhotometryAutolearnDialogWindow.ShowDialog()
        {
            return ShowDialog();
        }


        /// <summary>
        /// Sends the same OnWindowClosed notification to the view model that Close(bool) sends
        /// before it closes.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            PhotometryAutolearnDialogWindowViewModel.Current.OnWindowClosed();
        }
    }
}
