using System.Collections.Generic;
using System.Windows;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for RamImagesBufferPopup.xaml
    /// </summary>
    public partial class RamImagesBufferPopup : BasePopup, IRamImagesBufferPopup
    {
        public RamImagesBufferPopup(IList<string> files)
        {
            InitializeComponent();
            DataContext = RamImagesBufferPopupViewModel.Current;
            RamImagesBufferPopupViewModel.Current.Init(this);
            RamImagesBufferPopupViewModel.Current.AddImages(files);
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close(false);
        }

        /// <summary>
        /// An empty box applies no limit (the command would take it as 0 MB and delete every image).
        /// </summary>
        private void OnApplyMaxMbLimitClick(object sender, RoutedEventArgs e)
        {
            if (MaxMbLimit.Value.HasValue)
            {
                RamImagesBufferPopupViewModel.Current.MaxMbLimitChangedCommand.Execute(MaxMbLimit.Value.Value);
            }
        }
    }
}
