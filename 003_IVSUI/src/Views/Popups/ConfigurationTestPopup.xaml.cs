using System.Windows;
using UIController.ViewModels.Base;
using UIController.ViewModels.CodeAutolearn;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for ConfigurationTestPopup.xaml
    /// </summary>
    public partial class ConfigurationTestPopup : BasePopup, IConfigurationTestPopup
    {
        public ConfigurationTestPopup()
        {
            InitializeComponent();
            DataContext = DpmCodeAutolearnDialogViewModel.Current;
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }
    }
}
