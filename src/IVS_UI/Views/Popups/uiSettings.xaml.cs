/*
 * Code-behind for the UI settings popup, whose view model is supplied by the XAML DataContext. On
 * construction it refreshes the simulator list and marks the popup as open. It arranges for every
 * close to execute CancelSetting. While loaded, the view model's RequestClose is routed to
 * Close(bool), which keeps the first result and closes.
 */
using System.Windows;
using System.Windows.Controls;
using Common.Interfaces.DialogWindows;
using UIController.Base;
using UIController.Converters;
using UIController.WindowsInterfaces;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups.UiSettingsViewModel;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for uiSettings.xaml
    /// </summary>
    public partial class UiSettings : BasePopup, IUISettingsWindow
    {
        public UiSettings()
        {
            InitializeComponent();

            var vm = DataContext as UiSettingsViewModel;

            // If the DataContext is not a UiSettingsViewModel, the constructor returns here. No
            // Closed, Loaded or Unloaded handlers are attached, so the window never reacts to
            // RequestClose.
            if (vm == null)
                return;
            vm.RefreshSimulatorsList();
            vm.IsPopupOpened = true;

            // Every close, whatever its DialogResult, ends by executing CancelSetting, which drops
            // the edits not yet saved by OK. The closed window no longer answers close requests.
            Closed += (sender, args) =>
                {
                    ((IvsPopupViewModelBase)vm).RequestClose -= Close;
                    vm.CancelSetting.Execute(null);
                };

            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        private void OnPopupUnloaded(object sender, RoutedEventArgs e)
        {
            var ivsPopupViewModelBase = (DataContext as IvsPopupViewModelBase);
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose -= Close;
            }
        }

        private void OnPopupLoaded(object sender, RoutedEventArgs e)
        {
            var ivsPopupViewModelBase = (DataContext as IvsPopupViewModelBase);
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose += Close;
            }
        }

        /// <summary>
        /// DialogResult is set only when it is still null, so a later request cannot overwrite an
        /// earlier result.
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
