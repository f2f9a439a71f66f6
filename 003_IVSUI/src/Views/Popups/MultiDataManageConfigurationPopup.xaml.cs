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
            Closed += (sender, e) => _viewModel.Dispose();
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

        private readonly MultiDataManageConfigurationViewModel _viewModel;
    }
}
