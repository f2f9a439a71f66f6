/*
 * Geometry helpers for rotated ROI elements: they turn an angle into screen coordinates, rotate
 * drag deltas and points, keep angles in the 0 to 360 range, and test whether a rotated rectangle
 * lies inside another. Most point computations end in the two-dimensional rotation near the
 * bottom, where a positive angle turns an offset clockwise on the y-down screen. A corner or edge
 * position is found by taking its offset from the element's centre, rotating that offset, and
 * adding the centre back. The containment checks compare the four rotated corners against an outer
 * rectangle. Angles are read from AdornedElement.Angle, while NormalizeAngle rewrites the angle
 * stored in the element's RotateTransform.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VisionControlLibrary.Controls.ROI.Helpers.Utils
{
    public static partial class SharedUtils
    {
        #region  ... Rotate point ...

        /// <summary>
        /// Subtracting 90 puts angle 0 straight up on the y-down screen and turns clockwise: angle
        /// 0 with radius 10 gives (0, -10), and angle 90 gives (10, 0).
        /// </summary>
        public static Point ComputeCartesianCoordinate(double angle, double radius)
        {
            // convert to radians
            double angleInRadians = 0.017453292519943295 /* PI/180 */ * (angle - 90);

            double x = radius * Math.Cos(angleInRadians);
            double y = radius * Math.Sin(angleInRadians);

            return new Point(x, y);
        }

        /// <summary>
        /// Rotates a drag delta in place by the element angle, using the same matrix as
        /// GetRotatedPoint(x, y, angle); at angle 90 a delta of (5, 0) becomes (0, 5).
        /// </summary>
        public static void NormalizeDragDelta(ref double deltaHorizontal, ref double deltaVertical, double angle)
        {
            var radianAngle = angle * Math.PI / 180.0;

            var normalizedDeltaHorizontal = (deltaHorizontal * Math.Cos(radianAngle)) -
                                            (deltaVertical * Math.Sin(radianAngle));

            var normalizedDeltaVertical = (deltaVertical * Math.Cos(radianAngle)) +
                                          (deltaHorizontal * Math.Sin(radianAngle));

            // Both results are computed before either ref argument is overwritten, because each
            // formula needs the original horizontal and vertical values.
            deltaHorizontal = normalizedDeltaHorizontal;
            deltaVertical = normalizedDeltaVertical;
        }

        #endregion  ... Rotate point ...

        #region ... Angle ...

        public static double GetNormalizedAngle(this AdornedElement element)
        {
            return GetNormalizedAngle(GetAngle(element));
        }
        public static double GetNormalizedAngle(double angle)
        {
            // Negative angles are raised by enough whole turns to become non-negative: -30 gets
            // 360 added and becomes 330, and -360 gets 720 added and becomes 360, which the modulo
            // then turns into 0.
            if (angle < 0)
                angle += ((int)(-angle) / 360 + 1) * 360;
            // Angles of a full turn or more wrap around, so 450 becomes 90 and every result falls
            // in [0, 360).
            return angle % 360;
        }

        public static double GetAngle(this AdornedElement element)
        {
            return element.Angle;
        }
        public static void NormalizeAngle(AdornedElement element)
        {
            // Passing false reads any existing RotateTransform without creating one, so an element
            // that has no rotation is left untouched.
            var rt = TransformUtils.GetRotateTransform(element, false);
            if (rt == null) return;
            var normalizedAngle = GetNormalizedAngle(rt.Angle);
            // The angle is written back only when it changed: 370 is stored as 10, while 10
            // returns here unchanged.
            if (normalizedAngle == rt.Angle) return;
            rt.Angle = normalizedAngle;
            TransformUtils.SetRotateTransform(element, rt);
        }

        #endregion ... Angle ...

        #region ... contains ...

        /// <summary>
        /// A rectangle is convex, so if all four rotated corners lie inside outerRect (edges count
        /// as inside), the whole rotated element does too.
        /// </summary>
        public static bool Contains(Rect outerRect, AdornedElement element)
        {
            if (element == null)
                throw new Exception("inner element cannot be null");

            var point1 = GetRotatedPoint(ResizeIndeces.TopLeft, element);
            var point2 = GetRotatedPoint(ResizeIndeces.TopRight, element);
            var point3 = GetRotatedPoint(ResizeIndeces.BottomLeft, element);
            var point4 = GetRotatedPoint(ResizeIndeces.BottomRight, element);
            return outerRect.Contains(point1) &&
                   outerRect.Contains(point2) &&
                   outerRect.Contains(point3) &&
                   outerRect.Contains(point4);
        }

        public static bool IsContained(AdornedElement innerShape, AdornedElement element)
        {
            var outerRect = new Rect(element.Left, element.Top, element.Width, element.Height);

            // The outer rectangle is axis-aligned, so this corner test applies only while the
            // outer element's raw angle is exactly 0, though the inner shape's own rotation is
            // still applied to its corners; any other outer angle, even 360, goes to
            // RotatedContains.
            if (GetAngle(element) == 0.0)
            {
                var point1 = GetRotatedPoint(ResizeIndeces.TopLeft, innerShape);

                var point2 = GetRotatedPoint(ResizeIndeces.TopRight, innerShape);

                var point3 = GetRotatedPoint(ResizeIndeces.BottomLeft, innerShape);

                var point4 = GetRotatedPoint(ResizeIndeces.BottomRight, innerShape);

                return outerRect.Contains(point1) &&
                       outerRect.Contains(point2) &&
                       outerRect.Contains(point3) &&
                       outerRect.Contains(point4);
            }

            return RotatedContains(element, innerShape);
        }

        #endregion ... contains ...

        #region ... Rotated points ...
        public static IEnumerable<Point> GetRotatedPoints(AdornedElement element, double topLeftX = Double.NaN, double topLeftY = Double.NaN)
        {
            // This null check runs as soon as the method is called, because only the overload it
            // forwards to is a lazy iterator.
            if (element == null)
                throw new Exception("inner element cannot be null");

            return GetRotatedPoints(GetAngle(element), new Size(element.Width, element.Height), topLeftX, topLeftY);
        }

        /// <summary>
        /// Yields the corners lazily in the order top-left, top-right, bottom-left, bottom-right;
        /// NaN top-left coordinates count as 0, so by default the unrotated box starts at the
        /// origin.
        /// </summary>
        public static IEnumerable<Point> GetRotatedPoints(double angle, Size elementSize, double topLeftX = Double.NaN, double topLeftY = Double.NaN)
        {
            yield return GetRotatedPoint(ResizeIndeces.TopLeft, angle, elementSize, new Point(topLeftX, topLeftY));
            yield return GetRotatedPoint(ResizeIndeces.TopRight, angle, elementSize, new Point(topLeftX, topLeftY));
            yield return GetRotatedPoint(ResizeIndeces.BottomLeft, angle, elementSize, new Point(topLeftX, topLeftY));
            yield return GetRotatedPoint(ResizeIndeces.BottomRight, angle, elementSize, new Point(topLeftX, topLeftY));
        }

        public static Point GetRotatedPoint(ResizeIndeces pointOnRect, double angle, Size elementSize, Point elementTopLeft)
        {
            return GetRotatedPoint(pointOnRect, angle, elementSize.Height, elementSize.Width, elementTopLeft.X, elementTopLeft.Y);
        }

        /// <summary>
        /// Note the parameter order: height comes before width.
        /// </summary>
        public static Point GetRotatedPoint(ResizeIndeces pointOnRect, double angle, double elementHeight, double elementWidth, double topLeftX, double topLeftY)
        {
            double relX = 0;
            double relY = 0;
            // NaN top-left coordinates are replaced with 0 so that the result stays finite.
            if (Double.IsNaN(topLeftX))
                topLeftX = 0;
            if (Double.IsNaN(topLeftY))
                topLeftY = 0;

            // Chooses the handle's offset from the rectangle's centre; corners use both
            // half-sizes, edge midpoints use only one, and any other index throws.
            switch (pointOnRect)
            {
                case ResizeIndeces.TopLeft:
                    {
                        relX = (-elementWidth / 2);
                        relY = (-elementHeight / 2);
                        break;
                    }
                case ResizeIndeces.TopRight:
                    {
                        relX = (elementWidth / 2);
                        relY = (-elementHeight / 2);
                        break;
                    }
                case ResizeIndeces.BottomLeft:
                    {
                        relX = (-elementWidth / 2);
                        relY = (elementHeight / 2);
                        break;
                    }
                case ResizeIndeces.BottomRight:
                    {
                        relX = (elementWidth / 2);
                        relY = (elementHeight / 2);
                        break;
                    }
                case ResizeIndeces.Bottom:
                    {
                        relY = (elementHeight / 2);
                        break;
                    }
                case ResizeIndeces.Top:
                    {
                        relY = (-elementHeight / 2);
                        break;
                    }
                case ResizeIndeces.Right:
                    {
                        relX = (elementWidth / 2);
                        break;
                    }
                case ResizeIndeces.Left:
                    {
                        relX = (-elementWidth / 2);
                        break;
                    }
                default:
                    throw new Exception("GetPoint not supported");
            }

            // The offset is rotated about the centre and then shifted by that centre, which is the
            // top-left plus half the size. Example: width 100, height 50, top-left (0, 0), angle
            // 90 and TopLeft give offset (-50, -25), which rotates to (25, -50); adding the centre
            // (50, 25) gives (75, -25).
            var point = GetRotatedPoint(relX, relY, angle);
            var originalX = topLeftX + (elementWidth / 2);
            var originalY = topLeftY + (elementHeight / 2);
            point.X += originalX;
            point.Y += originalY;
            return point;
        }

        public static Point GetRotatedPoint(ResizeIndeces pointOnRect, AdornedElement element, double topLeftX = Double.NaN, double topLeftY = Double.NaN)
        {
            // For auto-sized elements, a NaN Height or Width falls back to ActualHeight or
            // ActualWidth, and NaN top-left arguments fall back to the element's Left and Top.
            return GetRotatedPoint(
                pointOnRect,
                GetAngle(element), double.IsNaN(element.Height) ?
                element.ActualHeight : element.Height,
                double.IsNaN(element.Width) ? element.ActualWidth : element.Width,
                double.IsNaN(topLeftX) ? element.Left : topLeftX,
                double.IsNaN(topLeftY) ? element.Top : topLeftY);
        }
        public static Point GetRotatedPoint(Point point, AdornedElement element)
        {
            // The pivot is GetCenter, half the Width and Height without Left or Top, so it sits in
            // the element's own coordinate space.
            return GetRotatedPoint(point, GetAngle(element), GetCenter(element));
        }

        public static Point GetRotatedPoint(Point point, double rotatedAngle, Point referencePoint)
        {
            // The point is moved so referencePoint is the origin, rotated, then moved back: (10,
            // 0) turned 90 degrees about (5, 0) becomes (5, 5).
            var p = GetRotatedPoint(
                point.X - referencePoint.X,
                 point.Y - referencePoint.Y,
                rotatedAngle
                );

            p.X = p.X + referencePoint.X;
            p.Y = p.Y + referencePoint.Y;
            return p;
        }
        ///http://en.wikipedia.org/wiki/Rotation_matrix#Two_dimensions
        public static Point GetRotatedPoint(double x, double y, double rotatedAngle)
        {
            double d = rotatedAngle * Math.PI / 180.0; //radians angle = angle*PI/180;
            // On the y-down screen a positive angle turns clockwise, as WPF RotateTransform does:
            // (1, 0) at 90 degrees becomes about (0, 1), which is straight down.
            var point = new Point
            {
                X = (x * Math.Cos(d)) - (y * Math.Sin(d)),
                Y = (x * Math.Sin(d)) + (y * Math.Cos(d)),
            };

            return point;
        }

        #endregion ... Rotated points ...

        public static Point GetCenter(FrameworkElement element)
        {
            var result = new Point();
            // A null element yields (0, 0); the centre uses Width and Height instead of the Actual
            // sizes, so a NaN Width or Height gives a NaN coordinate.
            if (element != null)
                result = new Point(element.Width / 2.0, element.Height / 2.0);

            return result;
        }
    }
}
