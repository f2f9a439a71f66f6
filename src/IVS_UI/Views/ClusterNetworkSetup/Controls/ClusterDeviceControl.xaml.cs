/*
 * Wires a cluster device card's edit, environment edit, reset and start buttons to
 * ClusterNetworkSetupViewModel. The control finds that view model on load by walking up the visual
 * tree to the enclosing ClusterNetworkSetupView and taking its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UIController.Helpers;
using UIController.ViewModels.ClusterNetworkSetup;

namespace IVS_UI.Views.ClusterNetworkSetup.Controls
{
    public partial class ClusterDeviceControl
    {
        private ClusterNetworkSetupViewModel _clusterViewModel;

        public ClusterDeviceControl()
        {
            InitializeComponent();
            Loaded += DropGridUserControlLoaded;
        }

        private void DropGridUserControlLoaded(object sender, RoutedEventArgs e)
        {
            DependencyObject obj = this;
            // The walk stops at the first ClusterNetworkSetupView. If a Window or the top of the
            // tree comes first, the method returns and _clusterViewModel stays unset.
            while (true)
            {
                obj = VisualTreeHelper.GetParent(obj);
                if (obj is ClusterNetworkSetupView)
                {
                    break;
                }
                else if (obj is Window || obj == null)
                {
                    return;    
                }
                
            }

            _clusterViewModel = (ClusterNetworkSetupViewModel)((ClusterNetworkSetupView)obj).DataContext;            
        }

       
        private void EditButtonClick(object sender, RoutedEventArgs e)
        {
            // Passes null for the device, whereas SlaveDeviceControl passes its own DataContext.
            _clusterViewModel.EditDevice(null);
        }

        private void EditEnvButtonClick(object sender, RoutedEventArgs e)
        {
            _clusterViewModel.EditSlaveEnvDevice(null);
        }

        private void ResetButtonClick(object sender, RoutedEventArgs e)
        {
            _clusterViewModel.SlaveResetDevice(null);
        }

        private void StartOnSelectedDeviceButtonClick(object sender, RoutedEventArgs e)
        {
            _clusterViewModel.StartConfigurationOnSelectedDevice();
        }
    }
}
