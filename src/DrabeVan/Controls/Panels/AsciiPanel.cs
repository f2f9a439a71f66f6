/*
 * Lays children out top to bottom in columns of 32, each column as wide as the widest child,
 * moving right for each new column.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DrabeVan.Controls.Panels
{
    public class AsciiPanel : Panel
    {
        /// <summary>
        /// Widest child width seen while measuring; arranging uses it as the column width and as
        /// the step between columns.
        /// </summary>
        private double _maxItemWidth;

        protected override Size MeasureOverride(Size availableSize)
        {
            var panelDesiredSize = new Size();
            int i = 0;
            foreach (UIElement child in this.InternalChildren)
            {
                child.Measure(availableSize);
                _maxItemWidth = Math.Max(_maxItemWidth, child.DesiredSize.Width);
                // Height grows only at the 32nd child: if that child is 20 high, the panel asks
                // for 640. Width assumes eight columns, so a widest child of 30 gives 240.
                if (++i == 32)
                {
                    panelDesiredSize.Height += child.DesiredSize.Height * i;
                }
            }

            panelDesiredSize.Width = _maxItemWidth * 8;

            return panelDesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            double x = 0, y = 0;
            for (int i = 1; i <= this.Children.Count; i++)
            {
                UIElement element = Children[i - 1];
                element.Arrange(new Rect(x, y, _maxItemWidth, element.DesiredSize.Height));
                y += element.DesiredSize.Height;
                // After each 32nd child the column is full, so child 33 starts the second column
                // at x = column width, y = 0.
                if (i % 32 == 0)
                {
                    x += _maxItemWidth;
                    y = 0;
                }
            }
            return arrangeSize;
        }
    }
}
