using System.Windows;
using System.Windows.Controls;
using UIController.ViewModels.LiquidLensRecalibration;

namespace IVS_UI.Views.LiquidLensRecalibration
{
    /// <summary>
    /// Interaction logic for LiquidLensRecalibrationContent.xaml
    /// </summary>
    public partial class LiquidLensRecalibrationContent : UserControl
    {
        /// <summary>
        /// Builds the layout declared in the markup, including the StopButton field; StopButton
        /// stays null if InitializeComponent is not called first.
        /// </summary>
        public LiquidLensRecalibrationContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The slider only holds its value while it moves (SliderValue); once it is let go the
        /// value becomes the correction the device gets (CorrectionValue).
        /// </summary>
        private void SliderReleased(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as LiquidLensRecalibrationViewModel;
            if (viewModel != null && viewModel.CorrectionValue != viewModel.SliderValue)
            {
                viewModel.CorrectionValue = viewModel.SliderValue;
            }
        }
    }
}
