/*
 * Code-behind for an informational view that adds no logic beyond loading its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace IVS_UI.Views.LiquidLensRecalibration
{
    /// <summary>
    /// Interaction logic for LiquidLensRecalibrationInfo.xaml
    /// </summary>
    public partial class LiquidLensRecalibrationInfo : UserControl
    {
        public LiquidLensRecalibrationInfo()
        {
            // Without this call the content defined in markup is never built.
            InitializeComponent();
        }
    }
}
