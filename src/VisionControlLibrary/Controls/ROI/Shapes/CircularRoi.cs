using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VisionControlLibrary.Controls.ROI.Shapes
{
    /// <summary>
    /// Circle inscribed in the element: centred, with the diameter of the shorter side.
    /// </summary>
    public class CircularRoi : Shape
    {
        protected override Geometry DefiningGeometry
        {
            get
            {
                var size = RenderSize;
                var radius = Math.Max(0, Math.Min(size.Width, size.Height) - StrokeThickness) / 2;
                return new EllipseGeometry(new Point(size.Width / 2, size.Height / 2), radius, radius);
            }
        }
    }
}
