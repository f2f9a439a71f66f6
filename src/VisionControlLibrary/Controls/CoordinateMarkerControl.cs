/*
 * Lets the user drag a marker across a canvas within a rectangular cropping region, and publishes
 * the marker's center as CalibrationPoint. The control finds its host canvas when it loads and
 * centers itself in CroppingRegionRoi each time it becomes visible. After that it follows
 * left-button drags: button down records the pointer and captures the mouse, and each move shifts
 * Canvas.Left/Top by the pointer delta, clamped to the region. Releasing the button or leaving the
 * canvas ends the drag. CalibrationPoint is recomputed after every reposition, so bindings see the
 * center change live during a drag.
 */
using System.Windows.Input;
using Common.Interfaces.DomainObjects;
using System.Windows;
using System.Windows.Controls;

namespace VisionControlLibrary.Controls
{
    public class CoordinateMarkerControl : System.Windows.Controls.Control
    {
        /// <summary>
        /// Host canvas, found on Loaded; pointer positions are measured against it so that deltas
        /// share the coordinate space of Canvas.Left/Top.
        /// </summary>
        private Canvas _panelCanvas;
        private bool _isMouseDown;
        /// <summary>
        /// Last pointer position in canvas coordinates; each move computes its delta from this
        /// value and then replaces it.
        /// </summary>
        private Point _positionPanel;

        public static readonly DependencyProperty CroppingRegionRoiProperty =
            DependencyProperty.Register("CroppingRegionRoi", typeof (ICrRoiType), typeof (CoordinateMarkerControl),
                new UIPropertyMetadata());

        public static readonly DependencyProperty CalibrationPointProperty =
            DependencyProperty.Register("CalibrationPoint", typeof (Point), typeof (CoordinateMarkerControl),
                new UIPropertyMetadata());


        public Point CalibrationPoint
        {
            get { return (Point) GetValue(CalibrationPointProperty); }
            set { SetValue(CalibrationPointProperty, value); }
        }

        public ICrRoiType CroppingRegionRoi
        {
            get { return (ICrRoiType) GetValue(CroppingRegionRoiProperty); }
            set { SetValue(CroppingRegionRoiProperty, value); }
        }

        /// <summary>
        /// Points the default style key at this type so the control takes its template from the
        /// theme entry keyed by CoordinateMarkerControl.
        /// </summary>
        static CoordinateMarkerControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (CoordinateMarkerControl),
                new FrameworkPropertyMetadata(typeof (CoordinateMarkerControl)));
        }

        public CoordinateMarkerControl()
        {
            SubscribeToEvent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _panelCanvas = Parent as Canvas;
        }

        private void SubscribeToEvent()
        {
            MouseLeftButtonDown += OnMouseLeftButtonDown;
            MouseLeftButtonUp += OnMouseLeftButtonUp;
            MouseMove += OnMouseMove;
            IsVisibleChanged += OnIsVisibleChanged;
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if ((bool)dependencyPropertyChangedEventArgs.NewValue)
            {
                // Centers the marker in the region when it becomes visible: with region X 100,
                // width 200 and ActualWidth 20, Left is 100 + 100 - 10 = 190, which puts the
                // center at 200. Nothing happens when the marker is hidden.
                Canvas.SetLeft(this, CroppingRegionRoi.Size.Width/2 + CroppingRegionRoi.Location.X - ActualWidth/2);
                Canvas.SetTop(this, CroppingRegionRoi.Size.Height/2 + CroppingRegionRoi.Location.Y - ActualHeight/2);
                GetCalibration();
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_isMouseDown)
            {
                var newPosition = e.GetPosition(_panelCanvas);
                var delta = newPosition - _positionPanel;
                _positionPanel = newPosition;

                // Each axis is handled on its own, so a diagonal drag that meets one edge still
                // slides along the other; a zero delta on an axis moves nothing.
                if (delta.X < 0 && AllowMoveLeft())
                {
                    var newLeft = Canvas.GetLeft(this) + delta.X;
                    // The left and top clamps use the region location, and the right and bottom
                    // clamps use the region location plus its size.
                    Canvas.SetLeft(this, newLeft >= CroppingRegionRoi.Location.X ? newLeft : CroppingRegionRoi.Location.X);
                }

                if (delta.X > 0 && AllowMoveRight())
                {
                    // Example: region X 100, width 200, ActualWidth 20, Left 275 and a delta of
                    // +10 give a right edge of 305, which is past 300, so Left is held at 280.
                    var newLeft = Canvas.GetLeft(this) + delta.X;
                    // The right edge is held at the region's right edge, and the bottom edge below is
                    // held at the region's bottom edge in the same way.
                    Canvas.SetLeft(this, ActualWidth + newLeft <= CroppingRegionRoi.Location.X + CroppingRegionRoi.Size.Width ? newLeft : CroppingRegionRoi.Location.X + CroppingRegionRoi.Size.Width - ActualWidth);
                }

                if (delta.Y < 0 && AllowMoveTop())
                {
                    var newTop = Canvas.GetTop(this) + delta.Y;
                    Canvas.SetTop(this, newTop >= CroppingRegionRoi.Location.Y ? newTop : CroppingRegionRoi.Location.Y);
                }

                if (delta.Y > 0 && AllowMoveBottom())
                {
                    var newTop = Canvas.GetTop(this) + delta.Y;
                    Canvas.SetTop(this, ActualHeight + newTop <= CroppingRegionRoi.Location.Y + CroppingRegionRoi.Size.Height ? newTop : CroppingRegionRoi.Location.Y + CroppingRegionRoi.Size.Height - ActualHeight);
                }

                // Once the pointer leaves the canvas bounds, the drag ends and capture is
                // released, so the marker stops following a pointer outside the panel.
                if (newPosition.X < 0 || newPosition.Y < 0 || newPosition.X > _panelCanvas.ActualWidth ||
                    newPosition.Y > _panelCanvas.ActualHeight)
                {
                    _isMouseDown = false;
                    Mouse.Capture(null);
                }
                // Runs after every move, so CalibrationPoint tracks the marker while it is
                // dragged.
                GetCalibration();
            }
        }

        /// <summary>
        /// Limits the move by the canvas origin only; the region's left edge is enforced by the
        /// clamp in OnMouseMove.
        /// </summary>
        private bool AllowMoveLeft()
        {
            return Canvas.GetLeft(this) > 0;
        }

        private bool AllowMoveTop()
        {
            return Canvas.GetTop(this) > 0;
        }

        private bool AllowMoveRight()
        {
            // Like the move clamp, this test includes the region offset.
            return Canvas.GetLeft(this) + ActualWidth < CroppingRegionRoi.Size.Width + CroppingRegionRoi.Location.X;
        }

        private bool AllowMoveBottom()
        {
            return Canvas.GetTop(this) + ActualHeight < CroppingRegionRoi.Size.Height + CroppingRegionRoi.Location.Y;
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseDown = false;
            Mouse.Capture(null);
        }

        private void GetCalibration()
        {
            // Publishes the marker center; for example, Left 190 and ActualWidth 20 give X 200.
            CalibrationPoint = new Point
            {
                X = Canvas.GetLeft(this) + ActualWidth / 2,
                Y = Canvas.GetTop(this) + ActualHeight / 2
            };
        }

        private void OnMouseLeftButtonDown(object sender,
            MouseButtonEventArgs mouseButtonEventArgs)
        {
            _isMouseDown = true;
            _positionPanel = mouseButtonEventArgs.GetPosition(_panelCanvas);
            // Capturing the mouse keeps move and up events coming to this control even when the
            // pointer runs ahead of the marker.
            Mouse.Capture(sender as UIElement);
        }
    }
}
