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

        /// <summary>
        /// Raised when the window has closed.
        /// </summary>
        public event Action CloseWindow;
    }
}
