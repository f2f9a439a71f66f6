/*
 * A drop target for adding a slave to the cluster. On load it walks up the visual tree to take
 * ClusterNetworkSetupViewModel from the enclosing view, and it accepts drags whose data sits under
 * the ISimulatorDevice format name. It calls AddClusterDevice when an IModel or ISimulatorDevice
 * is dropped, or when the right button is pressed on it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Common.Interfaces;
using Common.Interfaces.Device;
using UIController.ViewModels.ClusterNetworkSetup;

namespace IVS_UI.Views.ClusterNetworkSetup.Controls
{
    public partial class SlaveDeviceDropContainerUserControl
    {
        private ClusterNetworkSetupViewModel _clusterViewModel;

        public SlaveDeviceDropContainerUserControl()
        {
            InitializeComponent();
            Loaded += DropGridUserControl_Loaded;
        }

        private void DropGridUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            DependencyObject obj = this;
            while (true)
            {
                obj = VisualTreeHelper.GetParent(obj);
                if (obj is ClusterNetworkSetupView)
                {
                    break;
                }
                else if (obj is Window || obj == null)
                {
                    // Outside a ClusterNetworkSetupView the walk ends here and the view model
                    // stays unset.
                    return;
                }

            }

            _clusterViewModel = (ClusterNetworkSetupViewModel)((ClusterNetworkSetupView)obj).DataContext;           
        }

        private void DropGrid_DragEnter(object sender, DragEventArgs e)
        {
            object data = null;
            string type = typeof(ISimulatorDevice).Name;
            if (e.Data.GetDataPresent(type))
            {
                data = e.Data.GetData(type);
            }

            if (data == null)
                return;

            if (data is ISimulatorDevice)
            {
                e.Effects = DragDropEffects.Move;
            }
        }

        private void DropGrid_Drop(object sender, DragEventArgs e)
        {
            object data = null;
            string type = typeof(ISimulatorDevice).Name;
            if (e.Data.GetDataPresent(type))
            {
                data = e.Data.GetData(type);
            }

            if (data == null)
                return;

            // The payload is not passed on: AddClusterDevice takes no argument, so the dropped
            // object only decides whether the call happens.
            if (data is IModel || data is ISimulatorDevice)
            {
                _clusterViewModel.AddClusterDevice();
            }
        }

        private void AddSlaveSimulatorButtonClick(object sender, MouseEventArgs e)
        {
            // The handler receives any mouse event, but only a pressed right button adds a device;
            // every other press returns.
            if (e.RightButton != MouseButtonState.Pressed)
                return;

            _clusterViewModel.AddClusterDevice();
        }
    }
}
