/*
 * Edits the Ethernet settings of one device through an EthernetSettingsConfigurationPopupViewModel
 * built from that device. Cancel closes the popup with false.
 */
using System.Windows;
using Common.Interfaces;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for EthernetSettingsConfigurationPopup.xaml
    /// </summary>
    public partial class EthernetSettingsConfigurationPopup : BasePopup, IEthernetSettingsConfigurationPopup
    {
        public EthernetSettingsConfigurationPopup(IEthernetDevice device)
        {
            // DataContext is set before InitializeComponent, so the XAML's bindings find the view
            // model as soon as the elements are created.
            DataContext = new EthernetSettingsConfigurationPopupViewModel(device);
            InitializeComponent();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close(false);
        }
    }
}
