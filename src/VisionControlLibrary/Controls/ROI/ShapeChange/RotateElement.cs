using VisionControlLibrary.Controls.ROI.Helpers.Utils;

namespace VisionControlLibrary.Controls.ROI.ShapeChange
{
    /// <summary>
    /// Turns an element about its centre.
    /// </summary>
    public static class RotateElement
    {
        /// <summary>
        /// Adds angle (degrees, measured in the element's own rotated frame) to the element's
        /// angle. Returns false, changing nothing, when the turned element would leave the
        /// bounds.
        /// </summary>
        public static bool Rotate(AdornedElement element, double angle, ElementBounds bounds)
        {
            if (angle == 0)
            {
                return false;
            }
            var newAngle = SharedUtils.GetNormalizedAngle(element.Angle + angle);
            if (bounds != null && !bounds.Contains(element.Left, element.Top, element.Width, element.Height, newAngle))
            {
                return false;
            }
            element.Angle = newAngle;
            return true;
        }
    }
}
