/*
 * A WPF templated control for editing one rectangular cropping region over a canvas: the user
 * drags a bordered area to move it or drags its edge rectangles to resize it. The region's
 * location lives in the Canvas.Left/Top of a template grid and its size in the Width/Height of a
 * template border. UpdateCroppingRegion copies the CroppingRegion ROI onto these visuals. On mouse
 * release, SetNewCroppingRegion copies them back, and a resize is first snapped to the sensor
 * step. ROI change handlers are detached around that write-back and reattached after it. Setting
 * AcquisitionSensor derives minimum sizes and step sizes, which must be in place before any resize
 * is released.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Common.Interfaces.DomainObjects;

namespace VisionControlLibrary.Controls
{
    /// <summary>
    /// Represents a control with which users can define cropping regions in the hardware acquisition sensor.
    /// </summary>
    public class SingleCroppingRegionControl : Control, IDisposable
    {
        #region Fields

        /// <summary>
        /// Set only by Dispose. SubscribeOnRoiInternalChanges checks it, so a disposed control
        /// never reattaches ROI handlers.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Template canvas that every mouse position is measured against. Its
        /// ActualWidth/ActualHeight bound moves done by dragging.
        /// </summary>
        private Canvas _panelCanvas;
        /// <summary>
        /// Template border whose Width/Height hold the region's size. It also receives the mouse
        /// events that move the region.
        /// </summary>
        private Border _croppedArea;
        /// <summary>
        /// Template grid whose Canvas.Left/Top hold the region's location. Its Rectangle children
        /// act as resize handles.
        /// </summary>
        private Grid _crGrid;

        /// <summary>
        /// Last mouse position on _panelCanvas. Each move handler takes the delta from it and then
        /// overwrites it, so every delta covers only the span since the previous event.
        /// </summary>
        private Point _positionPanel;
        /// <summary>
        /// True between left-button down and up on the cropped area. Only then does a mouse move
        /// drag the region.
        /// </summary>
        private bool _isCrGridMouseDown;

        /// <summary>
        /// True between left-button down and up on a resize handle. It gates
        /// FrameworkElementOnMouseMove.
        /// </summary>
        private bool _frameworkElementMouseDown;

        /// <summary>
        /// Optional calibration marker from the template. Its position is mirrored into
        /// FocusPosition.
        /// </summary>
        private FocusCalibrationMarkerControl _focusControl;

        #endregion

        #region Dependency property handlers

        /// <summary>
        ///  Identifies the <c>AcquisitionSensorProperty</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty AcquisitionSensorProperty =
                        DependencyProperty.Register("AcquisitionSensor",
                        typeof(BaseInterfaces.IAcquisitionSensorBase),
                        typeof(SingleCroppingRegionControl),
                        new UIPropertyMetadata(null,
                        AcquisitionSensorPropertyChanged));

        /// <summary>
        /// Identifies the <c>CroppingRegionProperty</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty CroppingRegionProperty =
                        DependencyProperty.Register("CroppingRegion",
                        typeof(ICroppingRegionType),
                        typeof(SingleCroppingRegionControl),
                        new UIPropertyMetadata(null,
                        PropertyChangedCallback));

        /// <summary>
        /// Identifies the <c>CroppingRegionOrientationProperty</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty CroppingRegionOrientationProperty =
                        DependencyProperty.Register("CroppingRegionOrientation",
                        typeof(int),
                        typeof(SingleCroppingRegionControl),
                        new UIPropertyMetadata(0,
                        CrOrientationChangeCallback));

        /// <summary>
        /// Identifies the <c>IsMovingInfoVisbleProperty</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMovingInfoVisbleProperty =
                        DependencyProperty.Register("IsMovingInfoVisble",
                        typeof(bool),
                        typeof(SingleCroppingRegionControl),
                        new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the <c>IsResizingWidthInfoVisbleProperty</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsResizingWidthInfoVisbleProperty =
                        DependencyProperty.Register("IsResizingWidthInfoVisble",
                        typeof(bool),
                        typeof(SingleCroppingRegionControl),
                        new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the <c>IsResizingHeightInfoVisbleProperty</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsResizingHeightInfoVisbleProperty =
                        DependencyProperty.Register("IsResizingHeightInfoVisble",
                        typeof(bool),
                        typeof(SingleCroppingRegionControl),
                        new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the <c>FocusPositionProperty</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusPositionProperty =
                        DependencyProperty.Register("FocusPosition",
                        typeof(double),
                        typeof(SingleCroppingRegionControl),
                        new PropertyMetadata());

        /// <summary>
        /// Identifies the <c>FocusVisibilityProperty</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusVisibilityProperty =
                        DependencyProperty.Register("FocusVisibility",
                        typeof(Visibility),
                        typeof(SingleCroppingRegionControl),
                        new PropertyMetadata());


        #endregion

        #region Properties

        #region Dependency Properties

        /// <summary>
        /// Gets or sets the FocusPosition property.
        /// </summary>
        public double FocusPosition
        {
            // Written from the calibration marker's Position each time the marker raises
            // PositionChanged.
            get { return (double) GetValue(FocusPositionProperty); }
            set { SetValue(FocusPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the FocusVisibility property.
        /// </summary>
        public Visibility FocusVisibility
        {
            get { return (Visibility) GetValue(FocusVisibilityProperty); }
            set { SetValue(FocusVisibilityProperty, value); }
        }


        /// <summary>
        /// Gets or sets the orientation of the cropping region. 
        /// <para/>Value <c>0</c> is horizontal, <c>1</c> is vertical
        /// </summary>
        public int CroppingRegionOrientation
        {
            get { return (int)GetValue(CroppingRegionOrientationProperty); }
            // Each change runs CrOrientationChangeCallback. That callback only re-applies the
            // current CroppingRegion to the visuals.
            set { SetValue(CroppingRegionOrientationProperty, value); }
        }


        /// <summary>
        /// Gets or sets the MofingInfo property.
        /// </summary>
        public bool IsMovingInfoVisble
        {
            get { return (bool)GetValue(IsMovingInfoVisbleProperty); }
            // Set to true while the region is dragged or resized by its left or top handle.
            // Cleared when the mouse button is released.
            set { SetValue(IsMovingInfoVisbleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the ResizingWidthInfo property.
        /// </summary>
        public bool IsResizingWidthInfoVisble
        {
            get { return (bool)GetValue(IsResizingWidthInfoVisbleProperty); }
            // Set to true while the left or right handle is dragged. Cleared on button release.
            set { SetValue(IsResizingWidthInfoVisbleProperty, value); }
        }
        /// <summary>
        /// Gets or sets the IsResizingHeightInfoVisble.
        /// </summary>
        public bool IsResizingHeightInfoVisble
        {
            get { return (bool)GetValue(IsResizingHeightInfoVisbleProperty); }
            // Set to true while the top or bottom handle is dragged. Cleared on button release.
            set { SetValue(IsResizingHeightInfoVisbleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Acquisition Sensor.
        /// </summary>
        public BaseInterfaces.IAcquisitionSensorBase AcquisitionSensor
        {
            get { return (BaseInterfaces.IAcquisitionSensorBase)GetValue(AcquisitionSensorProperty); }
            // A non-null value recomputes MinCrWidth, MinCrHeight, WidthStep and HeightStep.
            // CorrectSize and the resize bounds also read this sensor's Width and Height.
            set { SetValue(AcquisitionSensorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Cropping Region.
        /// </summary>
        public ICroppingRegionType CroppingRegion
        {
            get { return (ICroppingRegionType)GetValue(CroppingRegionProperty); }
            // Each change runs PropertyChangedCallback, which detaches from the old ROI, syncs the
            // visuals to the new one and attaches to it.
            set { SetValue(CroppingRegionProperty, value); }
        }

        #endregion

        #region User defined

        /// <summary>
        /// Gets or sets minimal size of Cropping region
        /// </summary>
        public int MinCrWidth { get; set; }

        /// <summary>
        /// Gets or sets minimal size of Cropping region
        /// </summary>
        public int MinCrHeight { get; set; }

        /// <summary>
        /// Get height step of cropping region (depends on sensor)
        /// </summary>
        public int HeightStep { get; set; }

        /// <summary>
        /// Get width step of cropping region (depends on sensor)
        /// </summary>
        public int WidthStep { get; set; }

        #endregion

        #endregion

        #region Methods

        static SingleCroppingRegionControl()
        {
            //This OverrideMetadata call tells the system that this element wants to provide 
            //a template different than its parent's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SingleCroppingRegionControl),
                                                     new FrameworkPropertyMetadata(typeof(SingleCroppingRegionControl)));
        }

        #region Events coordination methods

        /// <summary>
        /// A null sensor, or a sender that is not this control, leaves all four derived values
        /// untouched. The minimum sizes come from the raw sensor steps. The stored steps are
        /// clamped separately below.
        /// </summary>
        private static void AcquisitionSensorPropertyChanged(DependencyObject dependencyObject,
                                                             DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var control = dependencyObject as SingleCroppingRegionControl;
            var newSensor = dependencyPropertyChangedEventArgs.NewValue as BaseInterfaces.IAcquisitionSensorBase;
            if (newSensor != null && control != null)
            {
                const int minimumSize = 50;
                // Start from the sensor step and count up to the first multiple of it that is at
                // least 50. Example: a step of 16 gives 64, and a step of 3 gives 51. A zero
                // step skips the modulo and simply counts up to 50.
                int newCrWidth = newSensor.WidthStep;
                while (newCrWidth < minimumSize || (newSensor.WidthStep != 0 && newCrWidth % newSensor.WidthStep != 0)) newCrWidth++;
                control.MinCrWidth = newCrWidth;

                int newCrHeight = newSensor.HeightStep;
                while (newCrHeight < minimumSize || (newSensor.HeightStep != 0 && newCrHeight % newSensor.HeightStep != 0)) newCrHeight++;
                control.MinCrHeight = newCrHeight;

                // The steps used for snapping are never below Constants.MinSizeStep, even when the
                // sensor reports a smaller or zero step.
                control.HeightStep = newSensor.HeightStep >= Constants.MinSizeStep ? newSensor.HeightStep : Constants.MinSizeStep;
                control.WidthStep = newSensor.WidthStep >= Constants.MinSizeStep ? newSensor.WidthStep : Constants.MinSizeStep;
            }
        }
        
        /// <summary>
        /// By the time this runs, CroppingRegion already holds the new value, so the old region is
        /// detached through OldValue. Setting null only detaches, and the visuals keep their last
        /// location and size.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var crControl = dependencyObject as SingleCroppingRegionControl;
            if (crControl == null) return;

            if (dependencyPropertyChangedEventArgs.OldValue != null)
            {
                crControl.UnsubscribeOnRoiInternalChanges(dependencyPropertyChangedEventArgs.OldValue as ICroppingRegionType);
            }

            if (dependencyPropertyChangedEventArgs.NewValue != null)
            {
                // Here crControl.CroppingRegion equals NewValue, so the visuals take the new
                // region's location and size before its handlers are attached.
                crControl.UpdateCroppingRegion(crControl.CroppingRegion);
                crControl.SubscribeOnRoiInternalChanges();
            }
        }

        /// <summary>
        /// Orientation changes do not alter the ROI. They only push the current CroppingRegion onto
        /// the visuals again.
        /// </summary>
        private static void CrOrientationChangeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as SingleCroppingRegionControl;
            if (ctrl == null) return;

            ctrl.UpdateCroppingRegion(ctrl.CroppingRegion);
        }

        #endregion

        #region Common work with events

        /// <summary>
        /// Detaching first means repeated calls never stack duplicate RoiPropertyChanged handlers.
        /// CroppingRegion must be non-null here.
        /// </summary>
        private void SubscribeOnRoiInternalChanges()
        {
            UnsubscribeOnRoiInternalChanges(CroppingRegion);

            //no subscribe if disposed
            if (_isDisposed) return;

            // Both the location object and the size object feed the same handler, which filters by
            // property name.
            CroppingRegion.CroppingRegionRoi.Location.PropertyChanged += RoiPropertyChanged;
            CroppingRegion.CroppingRegionRoi.Size.PropertyChanged += RoiPropertyChanged;
        }

        /// <summary>
        /// Accepts null, so callers can pass a region that was never set.
        /// </summary>
        private void UnsubscribeOnRoiInternalChanges(ICroppingRegionType croppingRegion)
        {
            if (croppingRegion == null) return;

            croppingRegion.CroppingRegionRoi.Location.PropertyChanged -= RoiPropertyChanged;
            croppingRegion.CroppingRegionRoi.Size.PropertyChanged -= RoiPropertyChanged;
        }

        /// <summary>
        /// Copies the stored ROI onto the visuals. Location goes to the grid's Canvas offsets and
        /// Size goes to the bordered area. Template parts that are not loaded yet are skipped. They
        /// get synced when the template is applied.
        /// </summary>
        private void UpdateCroppingRegion(ICroppingRegionType croppingRegion)
        {
            if (_crGrid != null)
            {
                Canvas.SetLeft(_crGrid, croppingRegion.CroppingRegionRoi.Location.X);
                Canvas.SetTop(_crGrid, croppingRegion.CroppingRegionRoi.Location.Y);
            }

            if (_croppedArea != null)
            {
                _croppedArea.Width = croppingRegion.CroppingRegionRoi.Size.Width;
                _croppedArea.Height = croppingRegion.CroppingRegionRoi.Size.Height;
            }
        }

        #endregion

        #region Move and Resize

        /// <summary>
        /// Gets the template parts and hooks up moving, resizing and the calibration marker.
        /// </summary>
        public override void OnApplyTemplate()
        {
            //get instance of elements of Cropping region control
            _panelCanvas = GetTemplateChild("PART_Canvas") as Canvas;
            // SubscribeMove attaches to _croppedArea, so that part is fetched before the
            // SubscribeMove call. The guard checks only _crGrid, so the template must contain
            // CroppedArea whenever it contains PART_Grid.
            _crGrid = GetTemplateChild("PART_Grid") as Grid;

            //Calibration Marker
            _focusControl = GetTemplateChild("CalibrationMarker") as FocusCalibrationMarkerControl;
            if (_focusControl != null) {
                _focusControl.PositionChanged += _focusControl_PositionChanged;
            }

            //provide resizing function to all elements of cropping region except area/frame
            if (_crGrid != null)
            {
                // Attaches resize handlers to every Rectangle directly inside the grid.
                SubscribeResize();
            }

            _croppedArea = GetTemplateChild("CroppedArea") as Border;
            //provide moving function to cropping area/frame
            if (_crGrid != null)
            {
                SubscribeMove();
            }

            // Applies a region that was set before the template existed. Without this step, the
            // visuals would keep their template defaults until the next ROI change.
            if (CroppingRegion != null) UpdateCroppingRegion(CroppingRegion);

            base.OnApplyTemplate();
        }

        /// <summary>
        /// Copies the marker's position into FocusPosition. The sender is ignored and _focusControl
        /// is read directly.
        /// </summary>
        void _focusControl_PositionChanged(object sender, EventArgs e)
        {
            FocusPosition = _focusControl.Position;
        }

        /// <summary>
        /// Subscribe move(handle move event)
        /// </summary>
        private void SubscribeMove()
        {
            // The events come from the border, but the move handler shifts _crGrid, so the handles
            // travel with the area.
            _croppedArea.MouseLeftButtonDown += CrGridOnMouseLeftButtonDown;
            _croppedArea.MouseLeftButtonUp += CrGridOnMouseLeftButtonUp;
            _croppedArea.MouseMove += CrGridOnMouseMove;
        }

        /// <summary>
        /// Handle event - mouse move while left mouse button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CrGridOnMouseMove(object sender, MouseEventArgs e)
        {
            // Each axis is handled on its own: a negative delta moves toward the origin and a
            // positive one away, each clamped to the canvas. Fractional parts of a delta are
            // dropped by the int casts and are not carried into later events.
            if (_isCrGridMouseDown)
            {
                IsMovingInfoVisble = true;
                // get mouse position
                Point position = e.GetPosition(_panelCanvas);
                Vector difference = position - _positionPanel;
                _positionPanel = position;
                //checking - cropping rectangle completely belongs to the area
                if (difference.X < 0 && AllowMoveLeft())
                {
                    double left = Canvas.GetLeft(_crGrid) + (int)difference.X;
                    Canvas.SetLeft(_crGrid, left >= 0 ? left : 0);
                }
                if (difference.X > 0 && AllowMoveRight())
                {
                    double left = Canvas.GetLeft(_crGrid) + (int)difference.X;
                    // Example: canvas width 640, grid width 200, left 430, delta +20. The new left
                    // is 450, and 650 > 640, so left becomes 440, flush with the right edge.
                    Canvas.SetLeft(_crGrid, (_crGrid.ActualWidth + left) <= _panelCanvas.ActualWidth ? left : _panelCanvas.ActualWidth - _crGrid.ActualWidth);
                }

                if (difference.Y < 0 && AllowMoveTop())
                {
                    double top = Canvas.GetTop(_crGrid) + (int)difference.Y;
                    Canvas.SetTop(_crGrid, top >= 0 ? top : 0);
                }
                if (difference.Y > 0 && AllowMoveBottom())
                {
                    double top = Canvas.GetTop(_crGrid) + (int)difference.Y;
                    Canvas.SetTop(_crGrid, (_crGrid.ActualHeight + top) <= _panelCanvas.ActualHeight ? top : _panelCanvas.ActualHeight - _crGrid.ActualHeight);
                }
            }
        }

        /// <summary>
        /// Handle event - mouse up while left mouse button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CrGridOnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag and writes the new location back to the ROI. No snapping is done for a
            // plain move.
            IsMovingInfoVisble = false;
            _isCrGridMouseDown = false;
            Mouse.Capture(null);
            _crGrid.Cursor = Cursors.Arrow;
            SetNewCroppingRegion();
        }

        /// <summary>
        ///  Handle event - mouse down while left mouse button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mouseButtonEventArgs"></param>
        private void CrGridOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            _isCrGridMouseDown = true;
            _positionPanel = mouseButtonEventArgs.GetPosition(_panelCanvas);
            // Capturing the border keeps MouseMove and MouseLeftButtonUp arriving even when the
            // pointer leaves it.
            Mouse.Capture(sender as UIElement);
            _crGrid.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Subscribe resizing ( handle resizing events) Top, Left, Right, Bottom length elements - borders.
        /// </summary>
        private void SubscribeResize()
        {
            // Handles are told apart only by their Tag ("left", "top", "right", "bottom"), which
            // the move and release handlers compare.
            var listOfLength = _crGrid.Children
                .OfType<FrameworkElement>()
                .Where(s => s is Rectangle);
            foreach (var frameworkElement in listOfLength)
            {
                frameworkElement.MouseLeftButtonDown += FrameworkElementOnMouseLeftButtonDown;
                frameworkElement.MouseLeftButtonUp += FrameworkElementOnMouseLeftButtonUp;
                frameworkElement.MouseMove += FrameworkElementOnMouseMove;
            }
        }

        /// <summary>
        /// Handle event - mouse move while left mouse button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mouseEventArgs"></param>
        private void FrameworkElementOnMouseMove(object sender, MouseEventArgs mouseEventArgs)
        {
            // Canvas offsets are compared directly with AcquisitionSensor.Width/Height, so one
            // canvas unit counts as one sensor unit. Left and top drags move the grid and change
            // the size by the opposite amount, so the far edge stays put. Right and bottom drags
            // change only the size.
            var frameworkElement = sender as FrameworkElement;

            if (_frameworkElementMouseDown && frameworkElement != null)
            {
                Point position = mouseEventArgs.GetPosition(_panelCanvas);
                Vector difference = position - _positionPanel;
                _positionPanel = position;
                if (frameworkElement.Tag.Equals("left"))
                {
                    IsMovingInfoVisble = true;
                    IsResizingWidthInfoVisble = true;
                    // Allowed when the grid is not at the left edge or the pointer moves right,
                    // which shrinks the area. The new width must not drop below the border's own
                    // MinWidth.
                    if ((AllowMoveLeft(difference.X)) && (_croppedArea.Width - (int)difference.X >= _croppedArea.MinWidth))
                    {
                        double left = Canvas.GetLeft(_crGrid) + (int)difference.X;
                        Canvas.SetLeft(_crGrid, left >= 0 ? left : 0);
                        // Example: left 100, width 200, delta −10. Left becomes 90 and width
                        // becomes 210, capped at the sensor width.
                        double newCroppedAreaRight = (_croppedArea.ActualWidth - (int)difference.X);
                        _croppedArea.Width = newCroppedAreaRight > AcquisitionSensor.Width
                                                            ? AcquisitionSensor.Width
                                                            : newCroppedAreaRight;
                    }

                }
                if (frameworkElement.Tag.Equals("top"))
                {
                    IsMovingInfoVisble = true;
                    IsResizingHeightInfoVisble = true;
                    // Same as the left handle on the vertical axis. The height is capped at the
                    // sensor height.
                    if ((AllowMoveTop(difference.Y)) && (_croppedArea.Height - (int)difference.Y >= _croppedArea.MinHeight))
                    {
                            double top = Canvas.GetTop(_crGrid) + (int)difference.Y;
                            Canvas.SetTop(_crGrid, top >= 0 ? top : 0);
                            int newCroppedAreaBottom = (int)(_croppedArea.ActualHeight - (int)difference.Y);
                            _croppedArea.Height = newCroppedAreaBottom > AcquisitionSensor.Height
                                                                ? AcquisitionSensor.Height
                                                                : newCroppedAreaBottom;
                    }
                }
                if (frameworkElement.Tag.Equals("right"))
                {
                    IsResizingWidthInfoVisble = true;
                    // If the new right edge would pass the sensor width, the current ActualWidth
                    // is kept. Example: left 500, width 120, delta +30, sensor 640. Since 650 >
                    // 640, the width stays 120.
                    if ((AllowMoveRight(difference.X)) && (_croppedArea.Width + (int)difference.X >= _croppedArea.MinWidth))
                    {
                        int newCroppedAreaRight = (int)(_croppedArea.ActualWidth + (int)difference.X);
                        _croppedArea.Width = (newCroppedAreaRight + (int)Canvas.GetLeft(_crGrid)) > AcquisitionSensor.Width
                                                                ? (int)_croppedArea.ActualWidth
                                                                : newCroppedAreaRight;
                    }
                }
                if (frameworkElement.Tag.Equals("bottom"))
                {
                    IsResizingHeightInfoVisble = true;
                    // Mirrors the right handle: a bottom edge past the sensor height keeps the
                    // current ActualHeight.
                    if (AllowMoveBottom(difference.Y) && (_croppedArea.Height + (int)difference.Y >= _croppedArea.MinHeight))
                    {
                            int newCroppedAreaBottom = (int)(_croppedArea.ActualHeight + (int)difference.Y);

                            _croppedArea.Height = (newCroppedAreaBottom + (int)Canvas.GetTop(_crGrid)) > AcquisitionSensor.Height
                                                                ? (int)_croppedArea.ActualHeight
                                                                : newCroppedAreaBottom;
                    }
                }
            }
        }

        /// <summary>
        /// Handle event - mouse up while left mouse button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mouseButtonEventArgs"></param>
        private void FrameworkElementOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // All info flags and the resize state are cleared before snapping, whichever handle
            // was released.
            IsMovingInfoVisble = false;
            IsResizingHeightInfoVisble = false;
            IsResizingWidthInfoVisble = false;
            _frameworkElementMouseDown = false;
            Mouse.Capture(null);
            
            var element = sender as FrameworkElement;
            if (element == null) return;
            // CorrectSize snaps at most one dimension per call, height first. The returned value
            // is the remainder it found in that dimension, or 0.
            int error = CorrectSize();
            //Resize left or top
            if (element.Tag.Equals("left"))
            {
                // Shifts the left edge by the same amount the width changed, keeping the right
                // edge fixed. Example: step 16, width 203 gives remainder 11, which is over half a
                // step. The width grows by 5 to 208, and left moves by 11 − 16 = −5.
                var left = (int)Canvas.GetLeft(_crGrid) + (error <= WidthStep / 2d ? error : error - WidthStep);
                // If the shifted area would pass the sensor's right edge, it moves back one step.
                // It is then clamped at 0.
                if (left + _croppedArea.Width > AcquisitionSensor.Width)
                    left -= WidthStep;
                Canvas.SetLeft(_crGrid, left < 0 ? 0 : left);
            }
            else if (element.Tag.Equals("top"))
            {
                // Vertical counterpart of the left case: the top moves with the height change so
                // the bottom edge stays fixed.
                var top = (int)Canvas.GetTop(_crGrid) + (error <= HeightStep / 2d ? error : error - HeightStep);
                if (top + _croppedArea.Height > AcquisitionSensor.Height)
                    top -= HeightStep;
                Canvas.SetTop(_crGrid, top < 0 ? 0 : top);
            }

            SetNewCroppingRegion();
        }

        /// <summary>
        /// Writes the visual location and size into the ROI with this control's handlers detached.
        /// Otherwise each property set would run RoiPropertyChanged, re-sync the visuals and call
        /// SizeChanged again. Values are truncated to int.
        /// </summary>
        private void SetNewCroppingRegion()
        {
            bool needUpdate = false;

            UnsubscribeOnRoiInternalChanges(CroppingRegion);
            var roi = CroppingRegion.CroppingRegionRoi;

            //metadata
            if (roi.Location.X != (int)Canvas.GetLeft(_crGrid))
            {
                CroppingRegion.CroppingRegionRoi.Size.Width = (int)_croppedArea.Width;
                CroppingRegion.CroppingRegionRoi.Location.X = (int)Canvas.GetLeft(_crGrid);
                needUpdate = true;
            }
            // A changed Y also rewrites Height, for the same reason with the top handle.
            if (roi.Location.Y != (int)Canvas.GetTop(_crGrid))
            {
                CroppingRegion.CroppingRegionRoi.Size.Height = (int)_croppedArea.Height;
                CroppingRegion.CroppingRegionRoi.Location.Y = (int)Canvas.GetTop(_crGrid);
                needUpdate = true;
            }
            if (roi.Size.Width != (int)_croppedArea.Width)
            {
                CroppingRegion.CroppingRegionRoi.Size.Width = (int)_croppedArea.Width;
                needUpdate = true;
            }
            if (roi.Size.Height != (int)_croppedArea.Height)
            {
                CroppingRegion.CroppingRegionRoi.Size.Height = (int)_croppedArea.Height;
                needUpdate = true;
            }

            // SizeChanged runs once, and only if at least one of the four values differed.
            if (needUpdate) CroppingRegion.CroppingRegionRoi.SizeChanged();


            // The ROI handlers must be attached again after the write-back so later outside edits
            // still reach the visuals.
            SubscribeOnRoiInternalChanges();

            //view
            CroppingRegion.CroppingRegionRoi.Size.Width = (int)_croppedArea.Width;
            CroppingRegion.CroppingRegionRoi.Size.Height = (int)_croppedArea.Height;
        }

        /// <summary>
        /// Outside edits to X, Y, Width or Height re-sync the visuals and then call SizeChanged.
        /// Other property names are ignored.
        /// </summary>
        private void RoiPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Width"
                || e.PropertyName == "Height"
                || e.PropertyName == "X"
                || e.PropertyName == "Y")
            {
                UpdateCroppingRegion(CroppingRegion);
                CroppingRegion.CroppingRegionRoi.SizeChanged();
            }
        }

        /// <summary>
        /// Handle event - mouse down while left mouse button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="mouseButtonEventArgs"></param>
        private void FrameworkElementOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Capturing the handle keeps move and release events arriving when the pointer leaves
            // the thin rectangle.
            _frameworkElementMouseDown = true;
            Mouse.Capture(sender as IInputElement);
            _positionPanel = mouseButtonEventArgs.GetPosition(_panelCanvas);
        }

        /// <summary>
        /// True if the grid's left offset is above 0, or if the offset points right. A grid sitting
        /// exactly at 0 cannot move further left.
        /// </summary>
        private bool AllowMoveLeft(double offset = 0)
        {
            //If cropping rectangle completely belongs to the area
            if (Canvas.GetLeft(_crGrid) > 0 || offset > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Vertical counterpart of AllowMoveLeft: true if the top offset is above 0 or the offset
        /// points down.
        /// </summary>
        private bool AllowMoveTop(double offset = 0)
        {
            //If cropping rectangle completely belongs to the area
            if (Canvas.GetTop(_crGrid) > 0 || offset > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True if the grid's right edge is short of the canvas width, or if the offset points
        /// left.
        /// </summary>
        private bool AllowMoveRight(double offset = 0)
        {
            //If cropping rectangle completely belongs to the area
            if ((Canvas.GetLeft(_crGrid) + _crGrid.ActualWidth) < _panelCanvas.ActualWidth || offset < 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True if the grid's bottom edge is short of the canvas height, or if the offset points
        /// up.
        /// </summary>
        private bool AllowMoveBottom(double offset = 0)
        {
            //If cropping rectangle completely belongs to the area
            if ((Canvas.GetTop(_crGrid) + _crGrid.ActualHeight) < _panelCanvas.ActualHeight || offset < 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rounds the size to the nearest multiple of the step. A remainder up to half a step is
        /// removed, and a larger one is filled up to the next step. If the result would pass the
        /// sensor edge, the size becomes the largest step multiple that fits from the current
        /// offset. The integer modulo throws on a zero step, so AcquisitionSensor must be set
        /// before any resize ends.
        /// </summary>
        private int CorrectSize()
        {
            //error must be corrected after the changing of size
            int error = 0;
            //must be corrected
            if ((int)_croppedArea.ActualHeight % HeightStep != 0)
            {
                error = ((int)_croppedArea.ActualHeight) % HeightStep;
                if (error <= HeightStep / 2d)
                {
                    if (Canvas.GetTop(_crGrid) + _croppedArea.Height - error <= AcquisitionSensor.Height)
                    {
                        _croppedArea.Height -= error;

                    }
                    else
                    {
                        // Example: sensor height 480, top 300, step 16. The room is 180, which
                        // snaps to 176.
                        double actualHeight = AcquisitionSensor.Height - Canvas.GetTop(_crGrid);
                        _croppedArea.Height = actualHeight - actualHeight % HeightStep;
                    }
                }
                else
                {
                    // Example: step 8, height 101. The remainder is 5, which is over 4, so the
                    // height grows by 3 to 104 if that still fits the sensor.
                    int tmpError = HeightStep - error;
                    if (Canvas.GetTop(_crGrid) + _croppedArea.Height + tmpError <= AcquisitionSensor.Height)
                    {
                        _croppedArea.Height += tmpError;
                    }
                    else
                    {
                        double actualHeight = AcquisitionSensor.Height - Canvas.GetTop(_crGrid);
                        _croppedArea.Height = actualHeight - actualHeight % HeightStep;
                    }
                }
            }
            else if ((int)_croppedArea.ActualWidth % WidthStep != 0)
            {
                // Width is checked only when the height is already a step multiple.
                error = ((int)_croppedArea.ActualWidth) % WidthStep;
                if (error <= WidthStep / 2d)
                {

                    if (Canvas.GetLeft(_crGrid) + _croppedArea.Width - error <= AcquisitionSensor.Width)
                    {
                        _croppedArea.Width -= error;
                    }
                    else
                    {
                        double actualWidth = AcquisitionSensor.Width - Canvas.GetLeft(_crGrid);
                        _croppedArea.Width = actualWidth - actualWidth % WidthStep;
                    }
                }
                else
                {
                    //try to expand to left or top
                    int tmpError = WidthStep - error;
                    if (Canvas.GetLeft(_crGrid) + _croppedArea.Width + tmpError <= AcquisitionSensor.Width)
                    {
                        _croppedArea.Width += tmpError;
                    }
                    else
                    {
                        double actualWidth = AcquisitionSensor.Width - Canvas.GetLeft(_crGrid);
                        _croppedArea.Width = actualWidth - actualWidth % WidthStep;
                    }
                }
            }
            return error;
        }

        #endregion

        /// <summary>
        /// Only the ROI handlers are detached. Template mouse handlers and the marker handler stay
        /// attached. A later CroppingRegion assignment still syncs the visuals but no longer
        /// subscribes.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeOnRoiInternalChanges(CroppingRegion);
            _isDisposed = true;
        }

        #endregion


    }
}
