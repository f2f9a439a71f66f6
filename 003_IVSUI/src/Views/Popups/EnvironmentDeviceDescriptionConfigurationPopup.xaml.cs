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
            DataContext = new EnvironmentDeviceDescriptionConfigurationPopupViewModel(info);
            InitializeComponent();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }
    }
}
