/*
 * Connection popup with a fresh ConnectToWindowViewModel; besides the window's own close, only the
 * view model's RequestClose, heard while loaded, closes it from code.
 */
using System.Windows;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for ConnectToWindow.xaml
    /// </summary>
    public partial class ConnectToWindow : BasePopup, IConnectToWindow
    {
        public ConnectToWindow()
        {
            InitializeComponent();
            DataContext = new ConnectToWindowViewModel();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }
    }
}
