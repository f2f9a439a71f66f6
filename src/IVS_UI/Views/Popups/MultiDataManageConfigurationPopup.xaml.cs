/*
 * Manages the configuration of a master device and its slaves through a
 * MultiDataManageConfigurationViewModel, which also receives the cluster configuration command to
 * run. The window owns that view model: it keeps it in a field and disposes of it when the window
 * closes.
 */
using System.Collections.Generic;
using System.Windows;
using Common.Interfaces.Device;
using UIController.Commands;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for MultiDataManageConfigurationPopup.xaml
    /// </summary>
    public partial class MultiDataManageConfigurationPopup : BasePopup, IMultiDataManageConfigurationPopup
    {
        public MultiDataManageConfigurationPopup(IIVSDevice masterDevice, IList<IIVSSlave> slaves, ClusterManageConfigurationCommand clusterManageConfigurationCommand)
        {
            _viewModel = new MultiDataManageConfigurationViewModel(masterDevice, slaves, clusterManageConfigurationCommand);
            DataContext = _viewModel;
            InitializeComponent();
            // Dispose runs on every close, whether by a button or by the window's X.
            Closed += (sender, e) => _viewModel.Dispose();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        private readonly MultiDataManageConfigurationViewModel _viewModel;
    }
}
