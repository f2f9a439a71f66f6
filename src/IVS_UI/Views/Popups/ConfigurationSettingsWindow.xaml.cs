/*
 * Job settings popup over a JobSettingsViewViewModel built from the given job information; it
 * closes on the view model's request, or on Cancel with a false result.
 */
using System.Windows;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for ConfigurationSettingsWindow.xaml
    /// </summary>
    public partial class ConfigurationSettingsWindow : BasePopup, IJobSettingsWindow
    {
        public ConfigurationSettingsWindow(object jobInfo)
        {
            // Set before InitializeComponent, so the XAML bindings meet the view model when they
            // are first built.
            DataContext = new JobSettingsViewViewModel(jobInfo);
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
