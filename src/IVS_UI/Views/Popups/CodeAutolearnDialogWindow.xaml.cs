/*
 * Modal dialog window for code autolearning, bound to the shared
 * CodeAutolearnDialogWindowViewModel.Current. On load it removes WS_SYSMENU through Win32, which
 * drops the title-bar system menu and close button. It then resets the view and listens for the
 * view model's RequestClose, which is detached again on unload.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Common.Interfaces.DialogWindows;
using UIController.ViewModels.Base;
using UIController.ViewModels.CodeAutolearn;

namespace IVS_UI.Views.Popups {
	public partial class CodeAutolearnDialogWindow : BasePopup, ICodeAutolearnDialogWindow {
		[DllImport("user32.dll", SetLastError = true)]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		private const int GWL_STYLE = -16;
		private const int WS_SYSMENU = 0x00080000;

		public CodeAutolearnDialogWindow() {
			InitializeComponent();
			DataContext = CodeAutolearnDialogWindowViewModel.Current;
			Loaded += CodeAutolearnDialogWindowLoaded;
			Unloaded += OnPopupUnloaded;
		}

		private void OnPopupUnloaded(object sender, RoutedEventArgs e) {
			if (DataContext is IvsPopupViewModelBase) {
				((IvsPopupViewModelBase) DataContext).RequestClose -= Close;
			}
		}

		/// <summary>
		/// Keeps any DialogResult already set and applies the view model's value only when none
		/// exists yet.
		/// </summary>
		private void Close(bool dialogResult) {
			if (!DialogResult.HasValue)
				DialogResult = dialogResult;
			Close();
		}

		private void CodeAutolearnDialogWindowLoaded(object sender, RoutedEventArgs e) {
			IntPtr hWnd = new WindowInteropHelper(this).Handle; 			
			// The window handle exists only after loading, so the style is changed here rather
			// than in the constructor.
			SetWindowLong(hWnd, GWL_STYLE, GetWindowLong(hWnd, GWL_STYLE) & ~WS_SYSMENU);
			CodeAutolearnDialogWindowViewModel.Current.ResetView();

			if (DataContext is IvsPopupViewModelBase) {
				((IvsPopupViewModelBase) DataContext).RequestClose += Close;
			}
		}

		void ICodeAutolearnDialogWindow.Close() {
			Close();
		}

		bool? ICodeAutolearnDialogWindow.ShowDialog() {
			return ShowDialog();
		}

	}
}
