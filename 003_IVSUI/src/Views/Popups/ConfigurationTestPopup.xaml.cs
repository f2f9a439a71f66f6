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
    }
}
