/*
 * Shows the escape sequences of a job. The constructor binds an EscapeSequenceViewModel built from
 * the job info, and each tree selection change hands the newly selected item to the view model's
 * CurrentTreeItem.
 */
using System.Windows;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for EscapeSequencesPopup.xaml
    /// </summary>
    public partial class EscapeSequencesPopup : BasePopup, IEscapeSequencesPopup
    {
        public EscapeSequencesPopup(object jobInfo)
        {
            DataContext = new EscapeSequenceViewModel(jobInfo);
            InitializeComponent();
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        private void OnTreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ((EscapeSequenceViewModel)DataContext).CurrentTreeItem = e.NewValue;
        }
    }
}
