using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UIController.Helpers
{
    /// <summary>
    /// Prints a control on one page, scaled down to the printable width when it is wider.
    /// </summary>
    public class Printer
    {
        /// <summary>
        /// Asks the printer and prints the control. Throws when the control does not fit on the
        /// page at the scale that fits its width.
        /// </summary>
        public void Print(FrameworkElement element)
        {
            var printDialog = new PrintDialog();
            if (printDialog.ShowDialog() != true)
            {
                return;
            }

            element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            Size desiredSize = element.DesiredSize;
            double scale = Math.Min(1, printDialog.PrintableAreaWidth / Math.Max(desiredSize.Width, 1));
            if (desiredSize.Height * scale > printDialog.PrintableAreaHeight)
            {
                throw new InvalidOperationException("The control does not fit on one page.");
            }

            Transform oldTransform = element.LayoutTransform;
            element.LayoutTransform = new ScaleTransform(scale, scale);
            try
            {
                element.Measure(new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight));
                element.Arrange(new Rect(element.DesiredSize));
                printDialog.PrintVisual(element, element.GetType().Name);
            }
            finally
            {
                element.LayoutTransform = oldTransform;
            }
        }
    }
}
