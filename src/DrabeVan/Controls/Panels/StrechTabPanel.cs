/*
 * Tab panel that places visible tabs left to right at their desired widths and stretches the last
 * tab to fill the width that remains.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DrabeVan.Controls.Panels
{
    public class StrechTabPanel : System.Windows.Controls.Primitives.TabPanel
    {
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            double width = 0;
            var uiElements = this.Children.OfType<UIElement>().Where(s => s.Visibility == Visibility.Visible).ToArray();

            
            for (int index = 0; index < uiElements.Count() - 1; index++)
            {
                var child = uiElements[index];
                child.Arrange(new Rect(width, 0, child.DesiredSize.Width, child.DesiredSize.Height));
                width += child.DesiredSize.Width;
            }
            if (uiElements.Any())
            {
                var child = uiElements[uiElements.Count() - 1];
                // The last tab gets what is left, never below zero: in a width of 300 with 220
                // used it is 80 wide, and with 320 used it is 0.
                child.Arrange(new Rect(width, 0, System.Math.Max(arrangeSize.Width - width, 0), child.DesiredSize.Height));
            }
            return arrangeSize;
        }
    }
}
