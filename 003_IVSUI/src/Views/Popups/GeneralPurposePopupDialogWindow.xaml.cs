using System;
using System.Windows;
using UIController.ViewModels.Base;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for GeneralPurposePopupDialogWindow.xaml
    /// </summary>
    public partial class GeneralPurposePopupDialogWindow : BasePopup, IGeneralPurposePopupDialogWindow
    {
        public GeneralPurposePopupDialogWindow()
        {
            InitializeComponent();
            Closed += (sender, e) => { if (CloseWindow != null) CloseWindow(); };
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        private void OnPopupLoaded(object sender, RoutedEventArgs e)
        {
            var ivsPopupViewModelBase = DataContext as IvsPopupViewModelBase;
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose += Close;
            }
        }

        private void OnPopupUnloaded(object sender, RoutedEventArgs e)
        {
            var ivsPopupViewModelBase = DataContext as IvsPopupViewModelBase;
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose -= Close;
            }
        }

        /// <summary>
        /// Only the first close request sets DialogResult.
        /// </summary>
        private void Close(bool dialogResult)
        {
            if (DialogResult == null)
            {
                DialogResult = dialogResult;
            }

            Close();
        }

        /// <summary>
        /// Raised when the window has closed.
        /// </summary>
        public event Action CloseWindow;
    }
}
