/*
 * Provides a horizontal marker that the user drags up and down inside a cropping region, and
 * publishes the marker's vertical center as Position along with a PositionChanged event. Position
 * works both ways: setting it moves the marker, and GetCalibration writes it back from Canvas.Top.
 * The control listens to the current region's RoiChange and pulls the marker back inside whenever
 * the region moves past it. On becoming visible it centers itself in the region. Dragging is
 * vertical only, and the result is published when the button is released. Dispose, which can be
 * triggered through IsDisposeExecuted, detaches the control from its region.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Common.Interfaces.DomainObjects;
using System.Windows;
using System.Windows.Controls;

namespace VisionControlLibrary.Controls
{
    public class FocusCalibrationMarkerControl : System.Windows.Controls.Control, IDisposable
    {
        /// <summary>
        /// Defaults to true; the visibility handler added in the constructor keeps it equal to the
        /// inverse of IsVisible.
        /// </summary>
        public  bool IsCrActive
        {
            get => (bool)GetValue(IsCrActiveProperty);
            set => SetValue(IsCrActiveProperty, value);
        }

        public double Position
        {
            get => (double)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        private Canvas _panelCanvas;
        private bool _isMouseDown;
        private Point _positionPanel;

        /// <summary>
        /// Raised by GetCalibration, with a null sender and null arguments, each time Position is
        /// recomputed.
        /// </summary>
        public event EventHandler PositionChanged;

        public static readonly DependencyProperty CroppingRegionRoiProperty =
            DependencyProperty.Register("CroppingRegionRoi", typeof(ICrRoiType), typeof(FocusCalibrationMarkerControl),
                new UIPropertyMetadata(OnCrRoiChanged));

        public static readonly DependencyProperty IsCrActiveProperty =
            DependencyProperty.Register("IsCrActive", typeof(bool), typeof(FocusCalibrationMarkerControl),
                new UIPropertyMetadata(true));

        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(double), typeof(FocusCalibrationMarkerControl),
                new UIPropertyMetadata(OnPositionChanged));


        public ICrRoiType CroppingRegionRoi
        {
            get => (ICrRoiType)GetValue(CroppingRegionRoiProperty);
            set => SetValue(CroppingRegionRoiProperty, value);
        }

        static FocusCalibrationMarkerControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FocusCalibrationMarkerControl),
                new FrameworkPropertyMetadata(typeof(FocusCalibrationMarkerControl)));

            // IsDisposeExecutedProperty is a static readonly field, so it can only be assigned
            // here in the static constructor or in its initializer.
            IsDisposeExecutedProperty = DependencyProperty.Register("IsDisposeExecuted",
                typeof(bool), typeof(FocusCalibrationMarkerControl),
                new PropertyMetadata(OnIsDisposedExecutedChanged));
        }

        /// <summary>
        /// Moves the RoiChange subscription from the old region to the new one, so only the current
        /// region drives the marker, then runs the clamp at once. When the new value is null the
        /// clamp returns early, and that is the path Dispose takes to detach.
        /// </summary>
        private static void OnCrRoiChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as FocusCalibrationMarkerControl;

            if (e.OldValue is ICrRoiType)
                (e.OldValue as ICrRoiType).RoiChange -= view.CroppingRegionRoi_RoiChange;

            if (view.CroppingRegionRoi != null)
                view.CroppingRegionRoi.RoiChange += view.CroppingRegionRoi_RoiChange;
            view.CroppingRegionRoi_RoiChange(view, null);
        }

        private void CroppingRegionRoi_RoiChange(object sender, EventArgs e)
        {
            if (!IsVisible || CroppingRegionRoi == null)
                return;


            // A NaN Position, or a region top below it, puts the marker's center one unit inside
            // the top edge: Location.Y 50 and ActualHeight 20 give Top 41 and a center of 51.
            if (CroppingRegionRoi.Location.Y > Position || double.IsNaN(Position))
                Canvas.SetTop(this, CroppingRegionRoi.Location.Y - ActualHeight / 2 + 1);

            // Location.Y 50, Height 200, ActualHeight 20 and Position 300 give a bottom of 250 <
            // 300, so Top becomes 250 - 10 - 1 = 239 and the center becomes 249.
            if (CroppingRegionRoi.Location.Y + CroppingRegionRoi.Size.Height < Position)
                Canvas.SetTop(this, CroppingRegionRoi.Location.Y + CroppingRegionRoi.Size.Height - ActualHeight / 2 - 1);

            GetCalibration();
        }

        public FocusCalibrationMarkerControl()
        {
            SubscribeToEvent();
            Loaded += OnLoaded;
            IsVisibleChanged += FocusCalibrationMarkerControl_IsVisibleChanged;
        }

        /// <summary>
        /// A second IsVisibleChanged handler, added next to the one in SubscribeToEvent, that sets
        /// IsCrActive to the inverse of IsVisible.
        /// </summary>
        private void FocusCalibrationMarkerControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IsCrActive = !IsVisible;
        }

        public static readonly DependencyProperty IsDisposeExecutedProperty;

        public bool IsDisposeExecuted
        {
            get => (bool)GetValue(IsDisposeExecutedProperty);
            set => SetValue(IsDisposeExecutedProperty, value);
        }

        /// <summary>
        /// Setting IsDisposeExecuted to true, for example from a binding, calls Dispose; setting it
        /// to false does nothing.
        /// </summary>
        private static void OnIsDisposedExecutedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as FocusCalibrationMarkerControl;

            if (view != null && view.IsDisposeExecuted)
            {
                view.Dispose();
            }
        }

        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as FocusCalibrationMarkerControl;

            // While the marker is hidden, a new Position is stored but the marker is not moved.
            if (!view.IsVisible)
                return;
            Canvas.SetLeft(view, 0);
            Canvas.SetTop(view, view.Position - view.ActualHeight / 2);

            // Writes back the same value (Position 100 and ActualHeight 20 give Top 90, then 90 +
            // 10 = 100), so WPF raises no second change and the cycle stops, although
            // PositionChanged still fires.
            view.GetCalibration();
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
            HandleVisibilityChange();
        }

        private void HandleVisibilityChange()
        {
            if (IsVisible && CroppingRegionRoi != null)
            {
                Canvas.SetLeft(this, 0);
                // Pins the marker to the left edge and centers it vertically in the region; for
                // example, Location.Y 50, Height 200 and ActualHeight 20 give Top 140 and a
                // Position of 150.
                Canvas.SetTop(this, CroppingRegionRoi.Size.Height / 2 + CroppingRegionRoi.Location.Y - ActualHeight / 2);
                GetCalibration();
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Only vertical movement is applied, and Position is not updated during the drag; that
            // happens on button release.
            if (_isMouseDown && CroppingRegionRoi != null)
            {
                var newPosition = e.GetPosition(_panelCanvas);
                var delta = newPosition - _positionPanel;
                _positionPanel = newPosition;

                if (delta.Y < 0 && AllowMoveTop())
                {
                    // The (int) cast truncates the delta toward zero, so a delta of -2.7 moves the
                    // marker by -2.
                    var newTop = Canvas.GetTop(this) + (int)delta.Y;
                    // The marker's center is held at or below the region top; a move past the top
                    // puts the center at Location.Y + 1.
                    Canvas.SetTop(this, ActualHeight/2 + newTop >= CroppingRegionRoi.Location.Y ? newTop : CroppingRegionRoi.Location.Y - ActualHeight/2 + 1);
                }

                if (delta.Y > 0 && AllowMoveBottom())
                {
                    var newTop = Canvas.GetTop(this) + (int)delta.Y;
                    // The center is held at or above the region bottom; a move past the bottom
                    // puts the center at one unit above Location.Y + Height.
                    Canvas.SetTop(this, ActualHeight/2 + newTop <= CroppingRegionRoi.Location.Y + CroppingRegionRoi.Size.Height ? newTop : CroppingRegionRoi.Location.Y + CroppingRegionRoi.Size.Height - ActualHeight/2 - 1);
                }
            }
        }

        private bool AllowMoveTop()
        {
            // Allows upward moves only while the marker's center is below the canvas top.
            return Canvas.GetTop(this) + ActualHeight/2 > 0;
        }

        private bool AllowMoveBottom()
        {
            // Places no limit; the clamp in OnMouseMove alone holds the marker against the region
            // bottom.
            return true;
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseDown = false;
            Mouse.Capture(null);
            // Publishes the final drag position; this also runs after a click with no movement.
            GetCalibration();
        }

        private void GetCalibration()
        {
            Position = Canvas.GetTop(this) + ActualHeight / 2;

            PositionChanged?.Invoke(null, null);
        }

        private void OnMouseLeftButtonDown(object sender,
            MouseButtonEventArgs mouseButtonEventArgs)
        {
            _isMouseDown = true;
            _positionPanel = mouseButtonEventArgs.GetPosition(_panelCanvas);
            Mouse.Capture(sender as UIElement);
        }

        public void Dispose()
        {
            // Setting the region to null runs OnCrRoiChanged, which unsubscribes from the old
            // region's RoiChange, so that region no longer holds a handler on this control.
            CroppingRegionRoi = null;
        }
    }
}
