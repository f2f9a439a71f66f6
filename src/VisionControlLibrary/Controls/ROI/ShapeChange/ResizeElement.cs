using System.Windows;
using VisionControlLibrary.Controls.ROI.Helpers;

namespace VisionControlLibrary.Controls.ROI.ShapeChange
{
    /// <summary>
    /// Applies a resize of one side: the size grows by the deltas and the centre moves by the
    /// given displacement, which keeps the opposite side in place also when rotated.
    /// </summary>
    public static class ResizeElement
    {
        /// <summary>
        /// Returns false, changing nothing, when the result would be smaller than the minimum
        /// size or leave the bounds.
        /// </summary>
        public static bool RepositionElementAfterResize(double displacementX, double displacementY, double heightDelta,
            double widthDelta, AdornedElement element, ElementBounds bounds, EnumRoiSides side)
        {
            var width = element.Width + widthDelta;
            var height = element.Height + heightDelta;
            var minWidth = bounds != null ? bounds.MinWidth : element.MinWidth;
            var minHeight = bounds != null ? bounds.MinHeight : element.MinHeight;
            if (width < minWidth || height < minHeight)
            {
                return false;
            }

            var center = new Point(element.Left + element.Width / 2 + displacementX, element.Top + element.Height / 2 + displacementY);
            var left = center.X - width / 2;
            var top = center.Y - height / 2;
            if (bounds != null && !bounds.Contains(left, top, width, height, element.Angle))
            {
                return false;
            }

            element.Width = width;
            element.Height = height;
            element.Left = left;
            element.Top = top;
            return true;
        }
    }
}
