using System.Windows;

namespace VisionControlLibrary.Controls.ROI.ShapeChange
{
    /// <summary>
    /// Limits a shape change has to respect: the area the element must stay in (when
    /// RespectBoundingRect is set) and the smallest size.
    /// </summary>
    public class ElementBounds
    {
        public ElementBounds()
        {
            MinWidth = Constants.RoiMinWidth;
            MinHeight = Constants.RoiMinHeight;
        }

        public bool RespectBoundingRect { get; set; }

        public Rect BoundingRect { get; set; }

        public double MinWidth { get; set; }

        public double MinHeight { get; set; }

        /// <summary>
        /// True when the rectangle at (left, top) with the given size, rotated by angle degrees
        /// about its centre, lies inside BoundingRect, or when the bounds are not respected.
        /// </summary>
        public bool Contains(double left, double top, double width, double height, double angle)
        {
            if (!RespectBoundingRect)
            {
                return true;
            }
            foreach (var point in Helpers.Utils.SharedUtils.GetRotatedPoints(angle, new Size(width, height), left, top))
            {
                if (!BoundingRect.Contains(point))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
