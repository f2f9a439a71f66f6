using System.Windows;
using System.Windows.Controls;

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
    }
}
