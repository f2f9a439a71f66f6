using System.Windows;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for EnvironmentDeviceDescriptionConfigurationPopup.xaml
    /// </summary>
    public partial class EnvironmentDeviceDescriptionConfigurationPopup : BasePopup, IEnvironmentDeviceDescriptionConfigurationPopup
    {
        public EnvironmentDeviceDescriptionConfigurationPopup(object info)
        {
            var viewModel = new EnvironmentDeviceDescriptionConfigurationPopupViewModel(info);
            DataContext = viewModel;
            InitializeComponent();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
            // However the popup closes (OK, Cancel or its X), the view model ends the environment
            // session, once.
            Closed += (sender, e) => viewModel.CloseButtonCommand.Execute(null);
        }
    }
}
