/*
 * Shows one slave in the cluster view. On load the control finds the enclosing
 * ClusterNetworkSetupView's view model through the visual tree. Its buttons hand the control's
 * DataContext to that view model to remove, edit, reset or edit the environment of the slave. A
 * drop under the ISimulatorDevice format replaces this slave when the payload is an IModel.
 * Outside a ClusterNetworkSetupView the action buttons are hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common.Interfaces;
using UIController.Helpers;
using UIController.ViewModels.ClusterNetworkSetup;

namespace IVS_UI.Views.ClusterNetworkSetup.Controls
{
    public partial class SlaveDeviceControl
    {
        private ClusterNetworkSetupViewModel _clusterViewModel;

        public SlaveDeviceControl()
        {
            InitializeComponent();
            Loaded += DropGridUserControlLoaded;
        }

        private void DropGridUserControlLoaded(object sender, RoutedEventArgs e)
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
                    // The buttons are set to Hidden rather than Collapsed, so they keep their
                    // layout space when the control sits outside the setup view.
                    RemoveButton.Visibility = Visibility.Hidden;
                    AddDescriptionButton.Visibility = Visibility.Hidden;
                    EditSlaveEnvButton.Visibility = Visibility.Hidden;
                    ResetSlaveButton.Visibility = Visibility.Hidden;
                    return;
                }

            }

            _clusterViewModel = (ClusterNetworkSetupViewModel)((ClusterNetworkSetupView)obj).DataContext;
        }

        private void DropGrid_DragEnter(object sender, DragEventArgs e)
        {
            object data = null;
            String type = typeof(ISimulatorDevice).Name;
            if (e.Data.GetDataPresent(type))
            {
                data = e.Data.GetData(type);
            }

            if (data == null)
                return;

            // Move is set only for ISimulatorDevice payloads; otherwise Effects is left unchanged.
            if (data is ISimulatorDevice)
            {
                e.Effects = DragDropEffects.Move;
            }

        }

        private void DropGrid_Drop(object sender, DragEventArgs e)
        {
            object data = null;
            String type = typeof(ISimulatorDevice).Name;
            if (e.Data.GetDataPresent(type))
            {
                data = e.Data.GetData(type);
            }

            if (data == null)
                return;

            // Replacement happens only when the payload implements IModel. The control's
            // DataContext must be an ISlave for the cast to succeed.
            if (data is Common.Interfaces.Device.IModel)
            {
                _clusterViewModel.ReplaceClusterDevice((Common.Interfaces.Device.IModel)data, (ISlave)this.DataContext);
            }

        }

        private void RemoveButtonClick(object sender, RoutedEventArgs e)
        {
            _clusterViewModel.RemoveDevice(this.DataContext);
        }

        private void EditButtonClick(object sender, RoutedEventArgs e)
        {
            _clusterViewModel.EditDevice(this.DataContext);
        }

        private void SlaveResetButtonClick(object sender, RoutedEventArgs e)
        {
            _clusterViewModel.SlaveResetDevice(this.DataContext);
        }

        private void EditSlaveEnvButtonClick(object sender, RoutedEventArgs e)
        {
            // Exceptions from the environment edit go to DeviceSelectionHelper.ManageException
            // instead of escaping the click handler.
            try
            {
                _clusterViewModel.EditSlaveEnvDevice(this.DataContext);
            }
            catch (Exception ex)
            {
                DeviceSelectionHelper.ManageException(ex);
            }
        }
    }
}
