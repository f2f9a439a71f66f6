using System.Windows;
using System.Windows.Controls;
using UIController.ViewModels.DeviceJobSelection;
using UIController.ViewModels.DeviceJobSelection.UserControls;

namespace IVS_UI.Views.DeviceJobSelection.UserControls
{
    /// <summary>
    /// Interaction logic for OnlineDeviceDropContainerUserControl.xaml: shows the device the user
    /// selected in the device and job selection view.
    /// </summary>
    public partial class OnlineDeviceDropContainerUserControl : UserControl
    {
        private readonly OnlineDeviceDropContainerViewModel _viewModel = new OnlineDeviceDropContainerViewModel();

        public OnlineDeviceDropContainerUserControl()
        {
            InitializeComponent();
            DropContainerBorder.DataContext = _viewModel;
        }

        /// <summary>
        /// The control inherits the selection view's model; it registers its own container model
        /// there, so the selection view model can fill it with the selected device.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var deviceJobSelectionViewModel = e.NewValue as DeviceJobSelectionViewModel;
            if (deviceJobSelectionViewModel != null)
            {
                OnlineDeviceDropContainerViewModel.DeviceJobSelectionViewModel = deviceJobSelectionViewModel;
                deviceJobSelectionViewModel.OnlineDeviceDropContainer = _viewModel;
            }
        }
    }
}
