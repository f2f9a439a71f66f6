namespace VisionControlLibrary.Controls.ROI.Adorners
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Media;

    using VisionControlLibrary.Controls.ROI.Shapes;

    using Point = System.Windows.Point;

    /// <summary>
    /// An angle adorner provides thubs to be dragged around.
    /// </summary>
    internal class AngleAdorner : Adorner
    {
        #region Members

        /// <summary>
        /// Collection of visual children like thubs.
        /// </summary>
        private readonly VisualCollection _visualChildren;

        /// <summary>
        /// Dragstart point.
        /// </summary>
        private Point _dragStartPoint;

        /// <summary>
        /// Previous angle value.
        /// </summary>
        private double _previousAngle;

        /// <summary>
        /// The thumb for radius
        /// </summary>
        private Thumb _thumbRadius;

        /// <summary>
        /// Thumb for thickness.
        /// </summary>
        private Thumb _thumbThickness;

        #endregion Members

        #region Construction

        /// <summary>
        /// Initializes a new instance of the AngleAdorner class.
        /// </summary>
        /// <param name="adornedElement">Element that is adorned by this adorner.</param>
        public AngleAdorner(PieShape adornedElement) : base(adornedElement)
        {
            _visualChildren = new VisualCollection(this);
            BuildAdorner();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Represents a visual element.
        /// </summary>
        protected override int VisualChildrenCount
        {
            // Always 2 after construction: the radius thumb and the thickness thumb.
            get
            {
                return _visualChildren.Count;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates a thumb.
        /// </summary>
        /// <param name="color">The thumb color.</param>
        /// <returns>Instance of created thumb.</returns>
        private Thumb CreateThumb(Color color)
        {
            // The color argument is not used. Both thumbs get the same style, or the default style
            // if the dictionary fails to load.
            var thumb = new Thumb();

            // The dictionary is loaded again for every thumb, so each adorner loads it twice.
            ResourceDictionary thumbResources = Application.LoadComponent(new Uri("/VisionControlLibrary;component/Resources/Styles/AdornersStyles.xaml", UriKind.Relative)) as ResourceDictionary;

            if (thumbResources == null)
            {
                return thumb;
            }

            thumb.Style = thumbResources["CornerResizeThumbStyle0"] as Style;
            return thumb;
        }

        /// <summary>
        /// Initialize this adorner.
        /// </summary>
        private void BuildAdorner()
        {
            if (_thumbRadius == null)
            {
                _thumbRadius = CreateThumb(Colors.Orange);
                _thumbRadius.DragStarted += ThumbRadius_DragStarted;
                _thumbRadius.DragDelta += ThumbRadius_DragDelta;
                _thumbRadius.DragCompleted += _thumbRadius_DragCompleted;
                _visualChildren.Add(_thumbRadius);
            }
            if (_thumbThickness == null)
            {
                _thumbThickness = CreateThumb(Colors.Yellow);
                _thumbThickness.DragStarted += ThumbThickness_DragStarted;
                _thumbThickness.DragDelta += ThumbThickness_DragDelta;
                _visualChildren.Add(_thumbThickness);
            }
        }

        /// <summary>
        /// Handles the DragCompleted event of the _thumbRadius control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.Primitives.DragCompletedEventArgs"/> instance containing the event data.</param>
        void _thumbRadius_DragCompleted(object sender, DragCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Handles the DragStarted event of the ThumbRadius control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ThumbRadius_DragStarted(object sender, DragStartedEventArgs e)
        {
            var shape = AdornedElement as PieShape;
            if (shape == null)
            {
                return;
            }

            _dragStartPoint = GetOuterDragPoint(shape);
            _previousAngle = shape.Angle;
        }

        /// <summary>
        /// Handles the DragDelta event of the ThumbRadius control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ThumbRadius_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var shape = AdornedElement as PieShape;
            Thumb thumb = sender as Thumb;
            if (shape == null || thumb == null)
            {
                return;
            }

            // Uses the live mouse position instead of the drag delta, so the angle follows the
            // pointer exactly.
            var point = System.Windows.Input.Mouse.GetPosition(shape);
            var aVector = point - shape.CenterPoint;

            double height, angle;

            // Divides the shorter axis by the aspect ratio so the angle is measured on an ellipse
            // stretched to a circle. Y is negated because screen Y grows downward.
            if (shape.ActualHeight < shape.ActualWidth)
            {
                height = shape.ActualHeight / shape.ActualWidth;
                angle = (Math.Atan2(-aVector.Y / height, aVector.X) / Math.PI * 180);
            }
            else
            {
                double width = shape.ActualWidth / shape.ActualHeight;
                angle = (Math.Atan2(-aVector.Y, aVector.X / width) / Math.PI * 180);
            }

            // Atan2 gives -180..180. This maps it to 0..360, so -90 becomes 270.
            if (angle < 0)
            {
                angle = angle + 360;
            }

            angle = coerceAngle(angle);
            shape.Angle = angle;
        }

        /// <summary>
        /// Function to coarse Angle.
        /// </summary>
        /// <param name="angle">Angle to be coarsed.</param>
        /// <returns>Coarsed angle.</returns>
        private double coerceAngle(double angle)
        {

            // Stops the angle from wrapping across 0/360. Dragging past the top from the 270..360
            // quadrant into 0..90 pins it at 359.99, and the reverse pins it at 0.
            if (_previousAngle >= 270 && _previousAngle <= 360 && angle >= 0 && angle <= 90)
            {
                angle = 359.99;
            }

            if (_previousAngle >= 0 && _previousAngle <= 90 && angle >= 270 && angle <= 360)
            {
                angle = 0;
            }

            // The clamped value is what is stored. While pinned, the pin holds until the pointer
            // comes back through the middle quadrants.
            _previousAngle = angle;
            return angle;
        }

        /// <summary>
        /// Handles the DragStarted event of the ThumbThickness control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void ThumbThickness_DragStarted(object sender, DragStartedEventArgs e)
        {
            var shape = AdornedElement as PieShape;
            if (shape == null)
            {
                return;
            }

            _dragStartPoint = GetInnerDragPoint(shape);
        }

        /// <summary>
        /// Handles the DragDelta event of the control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void ThumbThickness_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var shape = AdornedElement as PieShape;
            Thumb thumb = sender as Thumb;
            if (shape == null || thumb == null)
            {
                return;
            }

            var start = shape.CenterPoint;

            // Only horizontal movement changes thickness, because the inner handle sits at angle 0
            // to the right of centre.
            var newX = _dragStartPoint.X + e.HorizontalChange;
            var minUpperX = (start.X + shape.RadiusX);
            // Caps the handle at the outer edge (center X + RadiusX), which keeps the thickness
            // from going below 0 before the clamp.
            var minValue = Math.Min(newX, minUpperX);
            var draggingPoint = new Point(minValue, _dragStartPoint.Y);
            // Thickness is the distance from the handle to the outer edge. With RadiusX 50 and the
            // handle 30 right of centre, thickness is 20.
            var newThickness = shape.RadiusX - (draggingPoint.X - shape.CenterPoint.X);

            if (newThickness < 1)
            {
                newThickness = 1;
            }
            // Clamped to 1..min(RadiusX, RadiusY) so the ring never disappears and never goes past
            // the centre on the shorter axis.
            var maxThickness = Math.Min(shape.RadiusX, shape.RadiusY);
            if (newThickness > maxThickness)
            {
                newThickness = maxThickness;
            }

            shape.Thickness = newThickness;
            // The unclamped dragging point is kept, so the next delta builds on the pointer
            // position rather than the clamped thickness.
            _dragStartPoint = draggingPoint;
        }

        protected Point GetOuterDragPoint(PieShape shape)
        {
            if (shape == null)
            {
                throw new ArgumentNullException("shape");
            }

            return shape.GetOuterCircumferencePoint(
                shape.Angle,
                shape.RadiusX,
                shape.RadiusY,
                shape.ActualWidth,
                shape.ActualHeight);
        }

        protected Point GetInnerDragPoint(PieShape shape)
        {
            if (shape == null)
            {
                throw new ArgumentNullException("shape");
            }

            return shape.GetInnerCircumferencePoint(
                0,
                shape.RadiusX,
                shape.RadiusY,
                shape.Thickness,
                shape.ActualWidth,
                shape.ActualHeight);
        }

        protected void InternalArrange(PieShape shape)
        {
            var dragPoint = GetOuterDragPoint(shape);

            // Each thumb is 10x10 and centred on its point on the circumference.
            this._thumbRadius.Arrange(new Rect(dragPoint.X - 5, dragPoint.Y - 5, 10, 10));

            dragPoint = GetInnerDragPoint(shape);
            this._thumbThickness.Arrange(new Rect(dragPoint.X - 5, dragPoint.Y - 5, 10, 10));
        }

        #endregion Private Methods

        #region Overrides

        /// <summary>
        /// Overrides Visual's default arrange implementation.
        /// </summary>
        /// <param name="finalSize">Final area to arrange.</param>
        /// <returns>Arranged size.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The direct cast throws if the adorned element is not a PieShape. The constructor
            // only accepts a PieShape.
            var shape = (PieShape)this.AdornedElement;

            // Arrange thumb.
            InternalArrange(shape);
            return finalSize;
        }

        /// <summary>
        /// Represents the child element at the specified index position in the VisualCollection.
        /// </summary>
        /// <param name="index">Index element to get.</param>
        /// <returns>Required visual child.</returns>
        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }

        #endregion Overrides
    }
}
