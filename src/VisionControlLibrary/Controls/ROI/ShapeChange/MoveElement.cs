using System;
using System.Linq;
using System.Windows;
using VisionControlLibrary.Controls.ROI.Helpers.Utils;
using VisionControlLibrary.Controls.ROI.Shapes;

namespace VisionControlLibrary.Controls.ROI.ShapeChange
{
    /// <summary>
    /// Moves an element by a drag delta, clamped so that it stays inside the bounds.
    /// </summary>
    public static class MoveElement
    {
        /// <summary>
        /// Returns true when Left or Top changed.
        /// </summary>
        public static bool UpdatePosition(AdornedElement element, double horizontalChange, double verticalChange, ElementBounds bounds)
        {
            var position = GetClampedPosition(new Point(element.Left, element.Top), new Size(element.Width, element.Height),
                element.Angle, horizontalChange, verticalChange, bounds);
            return apply(position, element.Left, element.Top, p => { element.Left = p.X; element.Top = p.Y; });
        }

        /// <summary>
        /// Moves one corner point of a polygon; its centre stays inside the bounds.
        /// </summary>
        public static bool UpdatePosition(VisualPoint point, double horizontalChange, double verticalChange, ElementBounds bounds)
        {
            var position = GetClampedPosition(new Point(point.Left, point.Top), new Size(point.Width, point.Height), 0,
                horizontalChange, verticalChange, bounds);
            return apply(position, point.Left, point.Top, p => { point.Left = p.X; point.Top = p.Y; });
        }

        /// <summary>
        /// New top-left after the move. With respected bounds the rotated outline is pushed back
        /// inside BoundingRect; an outline larger than the area keeps the area's top-left.
        /// </summary>
        public static Point GetClampedPosition(Point topLeft, Size size, double angle, double horizontalChange,
            double verticalChange, ElementBounds bounds)
        {
            var left = topLeft.X + horizontalChange;
            var top = topLeft.Y + verticalChange;
            if (bounds == null || !bounds.RespectBoundingRect || double.IsNaN(size.Width) || double.IsNaN(size.Height))
            {
                return new Point(left, top);
            }

            var outline = SharedUtils.GetRotatedPoints(angle, size, 0, 0).ToList();
            var minX = outline.Min(p => p.X);
            var maxX = outline.Max(p => p.X);
            var minY = outline.Min(p => p.Y);
            var maxY = outline.Max(p => p.Y);
            var rect = bounds.BoundingRect;

            left = Math.Max(Math.Min(left, rect.Right - maxX), rect.Left - minX);
            top = Math.Max(Math.Min(top, rect.Bottom - maxY), rect.Top - minY);
            return new Point(left, top);
        }

        private static bool apply(Point position, double left, double top, Action<Point> setter)
        {
            if (position.X == left && position.Y == top)
            {
                return false;
            }
            setter(position);
            return true;
        }
    }
}
