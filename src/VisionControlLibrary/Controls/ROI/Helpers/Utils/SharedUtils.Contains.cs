using System.Windows;

namespace VisionControlLibrary.Controls.ROI.Helpers.Utils
{
    public static partial class SharedUtils
    {
        /// <summary>
        /// True when the four corners of innerShape lie inside the rotated outline of element:
        /// each corner is turned back by element's angle about element's centre and then tested
        /// against element's unrotated rectangle.
        /// </summary>
        private static bool RotatedContains(AdornedElement element, AdornedElement innerShape)
        {
            var outerRect = new Rect(element.Left, element.Top, element.Width, element.Height);
            var center = new Point(element.Left + element.Width / 2, element.Top + element.Height / 2);
            var angle = GetAngle(element);
            foreach (var corner in GetRotatedPoints(GetAngle(innerShape), new Size(innerShape.Width, innerShape.Height), innerShape.Left, innerShape.Top))
            {
                if (!outerRect.Contains(GetRotatedPoint(corner, -angle, center)))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
