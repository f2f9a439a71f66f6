/*
 * Shows one thumb above a region-of-interest element and rotates the element to follow the mouse
 * while that thumb is dragged. The constructor styles the thumb by type from the shared adorner
 * dictionary, loads a custom cursor from a resource, and passes drag start and completion to the
 * base class. On each drag delta it measures the signed angle between "straight up from the
 * centre" and "centre to mouse", then hands that angle to RotateElement.Rotate. ArrangeOverride
 * places the thumb above the element at the same type-dependent distance that the angle
 * calculation uses.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using VisionControlLibrary.Controls.ROI.Adorners.Base;
using VisionControlLibrary.Controls.ROI.Helpers;
using VisionControlLibrary.Controls.ROI.Helpers.Utils;
using VisionControlLibrary.Controls.ROI.ShapeChange;

namespace VisionControlLibrary.Controls.ROI.Adorners
{
    public class RotationAdorner : AdornerBase
    {
        private readonly Thumb _rotateThumb;
        private readonly int _type;
        private readonly VisualCollection _visualChildren;

        public RotationAdorner(AdornedElement adornedElement, int type)
            : base(adornedElement)
        {
            // The adorner starts collapsed and is not shown until its Visibility is changed.
            Visibility = Visibility.Collapsed;
            _visualChildren = new VisualCollection(this);
            _rotateThumb = new Thumb();
            _type = type;
            var resTemp = Application.LoadComponent(new Uri("/VisionControlLibrary;component/Resources/Styles/AdornersStyles.xaml", UriKind.Relative)) as ResourceDictionary;
            // If the dictionary cannot be loaded, the constructor stops here: the thumb gets no
            // style or cursor, is not added as a child, and has no handlers.
            if (resTemp == null)
            {
                return;
            }
            // Type values other than 0 to 2 leave the thumb with its default style.
            switch (type)
            {
                case 0:
                    _rotateThumb.Style = resTemp["RotateThumbStyle0"] as Style;
                    break;
                case 1:
                    _rotateThumb.Style = resTemp["RotateThumbStyle1"] as Style;
                    break;
                case 2:
                    _rotateThumb.Style = resTemp["RotateThumbStyle2"] as Style;
                    break;
            }
            
            var uri = new Uri("/VisionControlLibrary;component/Resources/rot.cur", UriKind.RelativeOrAbsolute);
            _rotateThumb.Cursor = new Cursor(CreateCursorWithImage(uri));
            _visualChildren.Add(_rotateThumb);

            _rotateThumb.DragDelta += handleRotate;
            _rotateThumb.DragCompleted += DragCompleted;
            _rotateThumb.DragStarted += handleDragStarted;
        }

        /// <summary>
        /// Copies the resource stream into a MemoryStream rewound to position 0, so the Cursor
        /// constructor reads the cursor data from the start.
        /// </summary>
        private static Stream CreateCursorWithImage(Uri path)
        {
            var sri = Application.GetResourceStream(path);
            var iStream = sri.Stream;
            var data = new byte[iStream.Length];
            iStream.Read(data, 0, (int)iStream.Length);
            var memStream = new MemoryStream();
            memStream.Write(data, 0, (int)iStream.Length);
            memStream.Position = 0;
            return memStream;
        }

        private void handleDragStarted(object sender, DragStartedEventArgs args)
        {
            DragStarted(sender, args);
        }

        private void handleRotate(object sender, DragDeltaEventArgs args)
        {
            var dragDeltaX = args.HorizontalChange;
            var dragDeltaY = args.VerticalChange;

            var element = AdornedElement as AdornedElement;
            if (element == null)
            {
                return;
            }

            // The mouse is read in the element's own coordinates, so the angle is measured from
            // the element's current up direction.
            var pos = Mouse.GetPosition(element);
            var pointVector = new Vector(pos.X, Mouse.GetPosition(element).Y);

            // The element's centre in local coordinates is the pivot for the angle.
            var originVector = new Vector(element.Width/2, element.Height/2);

            var drag = pointVector - originVector;

            double thumbDistance;
            // Types outside 0 to 2 fall back to the type 0 distance, the same fallback
            // ArrangeOverride uses.
            switch (_type)
            {
                case 0:
                    thumbDistance = Constants.RotateThumbDistanceFromTop0;
                    break;
                case 1:
                    thumbDistance = Constants.RotateThumbDistanceFromTop1;
                    break;
                case 2:
                    thumbDistance = Constants.RotateThumbDistanceFromTop2;
                    break;
                default:
                    thumbDistance = Constants.RotateThumbDistanceFromTop0;
                    break;
            }

            // Points straight up from the centre to where the thumb sits: half the height plus the
            // thumb distance.
            var compare = new Vector(0, -element.Height/2 - thumbDistance);
            RotateTransform transform = TransformUtils.GetRotateTransform(element,true);
            SharedUtils.NormalizeDragDelta(ref dragDeltaX, ref dragDeltaY, transform.Angle);

            // Vector.AngleBetween returns a signed angle in degrees.
            var angle = Vector.AngleBetween(compare, drag);

            // The shape-changed notification is raised only when the rotation is accepted.
            if (RotateElement.Rotate(element, angle, Bounds))
            {
                ElementShapeChanged();
            }
        }

        #region ArrangeOverride

        protected override int VisualChildrenCount
        {
            get { return _visualChildren.Count; }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var desiredSize = _rotateThumb.DesiredSize;
            var adornedRect = new Rect(AdornedElement.DesiredSize);
            double thumbDistance;
            switch (_type)
            {
                case 0:
                    thumbDistance = Constants.RotateThumbDistanceFromTop0;
                    break;
                case 1:
                    thumbDistance = Constants.RotateThumbDistanceFromTop1;
                    break;
                case 2:
                    thumbDistance = Constants.RotateThumbDistanceFromTop2;
                    break;
                default:
                    thumbDistance = Constants.RotateThumbDistanceFromTop0;
                    break;
            }
            // Centres the thumb horizontally on the element and places its top edge thumbDistance
            // above the element's top.
            var rotatePoint = new Point(adornedRect.Left + adornedRect.Width/2 - desiredSize.Width/2,
                adornedRect.Top - thumbDistance);
            _rotateThumb.Arrange(new Rect(rotatePoint, desiredSize));

            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }

        private void EnforceSize(FrameworkElement adornedElement)
        {
            if (adornedElement.Width.Equals(double.NaN))
            {
                adornedElement.Width = adornedElement.DesiredSize.Width;
            }
            if (adornedElement.Height.Equals(double.NaN))
            {
                adornedElement.Height = adornedElement.DesiredSize.Height;
            }
        }

        #endregion ArrangeOverride
    }
}
