/*
 * A job list popup: the constructor builds a JobLisWindowViewModel from the cluster and slave save
 * flags, the popup type and the job, and gives it this window as OwnerWindow. While the window is
 * loaded, the view model's RequestClose event is routed to Close(bool), and the Cancel button
 * takes the same path with false, so DialogResult is set before the window closes unless a result
 * already exists.
 */
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DialogWindows;
using Common.Interfaces.DomainObjects;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for JobListDialogWindow.xaml
    /// </summary>
    public partial class JobListDialogWindow : BasePopup, IJobListDialogWindow
    {
        public JobListDialogWindow(bool clusterSave, bool slaveSave, ConfigurationPopupType type,IJobType job)
        { InitializeComponent();
            DataContext = new JobLisWindowViewModel(clusterSave, slaveSave, type, job);
            (DataContext as JobLisWindowViewModel).OwnerWindow = this;
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;

        }

        /// <summary>
        /// Mirrors the subscription made in OnPopupLoaded, so the view model no longer holds this
        /// window's handler once the window is unloaded.
        /// </summary>
        private void OnPopupUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataContext is IvsPopupViewModelBase)
            {
                (DataContext as IvsPopupViewModelBase).RequestClose -= Close;
            }
        }

        private void OnPopupLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataContext is IvsPopupViewModelBase)
            {
                (DataContext as IvsPopupViewModelBase).RequestClose += Close;
            }
        }

        private void OnCancelClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Close(false);
        }

        /// <summary>
        /// Keeps the first result: a DialogResult that is already set is not overwritten, and
        /// Close() then ends the window either way.
        /// </summary>
        private void Close(bool dialogResult)
        {
            if (!DialogResult.HasValue)
            {
                DialogResult = dialogResult;
            }
            Close();
        }
    }
}
