using System.Windows;
using Common.Interfaces.DialogWindows;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for NetworkAutosetWindow.xaml
    /// </summary>
    public partial class NetworkAutosetWindow : BasePopup, INetworkAutosetWindow
    {
        public NetworkAutosetWindow(bool isCancelEnabled)
        {
            _viewModel = new NetworkAutosetWindowViewModel { IsCancelEnabled = isCancelEnabled };
            DataContext = _viewModel;
            InitializeComponent();
            Closed += (sender, e) => _viewModel.UnregisterHandlers();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        private readonly NetworkAutosetWindowViewModel _viewModel;

        /// <summary>
        /// True when the network autoset ran to its end (the view model closed the window with
        /// true).
        /// </summary>
        public bool Result
        {
            get { return DialogResult == true; }
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            _viewModel.NetAutosetAbort();
        }
    }
}
