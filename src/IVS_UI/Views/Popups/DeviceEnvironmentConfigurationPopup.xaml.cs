using System.Windows;
using Common.Interfaces;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for DeviceEnvironmentConfigurationPopup.xaml
    /// </summary>
    public partial class DeviceEnvironmentConfigurationPopup : BasePopup, IDeviceEnvirnmentConfigurationPopup
    {
        public DeviceEnvironmentConfigurationPopup(object clusterIdentifier)
        {
            // Without a cluster identifier the environment of the connected device is edited,
            // with one that of the cluster slave it names.
            if (clusterIdentifier == null)
            {
                _environmentWindowViewModel = new EnvironmentWindowViewModel(null);
                DataContext = _environmentWindowViewModel;
            }
            else
            {
                _slaveEnvironmentWindowViewModel = new SlaveEnvironmentWindowViewModel((IClusterIdentifier)clusterIdentifier);
                DataContext = _slaveEnvironmentWindowViewModel;
            }
            InitializeComponent();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
            Loaded += (sender, e) => ViewLoadStateChanged(true);
            Unloaded += (sender, e) => ViewLoadStateChanged(false);
            // However the popup closes (OK, Cancel or its X), the view model ends the environment
            // session, once.
            Closed += (sender, e) => (_environmentWindowViewModel != null ? _environmentWindowViewModel.CloseButtonCommand : _slaveEnvironmentWindowViewModel.CloseButtonCommand).Execute(null);
        }

        private readonly EnvironmentWindowViewModel _environmentWindowViewModel;
        private readonly SlaveEnvironmentWindowViewModel _slaveEnvironmentWindowViewModel;

        private void ViewLoadStateChanged(bool loaded)
        {
            if (_environmentWindowViewModel != null)
            {
                _environmentWindowViewModel.ViewLoadStateChanged(loaded);
            }
            else
            {
                _slaveEnvironmentWindowViewModel.ViewLoadStateChanged(loaded);
            }
        }
    }
}
