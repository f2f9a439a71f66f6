/*
 * Lays out the visible children side by side in equal-width columns, each spanning the panel's
 * full height.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DrabeVan.Controls.Panels
{
    public class DynamicGridColumn : Panel
    {
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var x = 0;
            var childElements = Children.OfType<UIElement>().Where(s=>s.Visibility == Visibility.Visible).ToArray();
            // The width is truncated to whole units, so a width of 100 across 3 children gives
            // each 33 and leaves 1 unused at the right edge.
            var elementWidth = (int)(arrangeSize.Width / childElements.Count());
            for (int i = 0; i < childElements.Count(); i++)
            {
                var element = childElements[i];
                element.Arrange(new Rect(x,0,elementWidth,arrangeSize.Height));                
                x += elementWidth;
            }            
            return arrangeSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var size = new Size();
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);                
            }

            // When both dimensions are bounded the panel claims all the offered space; otherwise
            // it reports zero, because the children's desired sizes are measured but never added
            // up.
            if (!double.IsInfinity(availableSize.Width) && !double.IsInfinity(availableSize.Height))
                return availableSize;
            return size;
        }
    }
}
