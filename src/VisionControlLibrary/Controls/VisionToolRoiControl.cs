/*
 * Shows a region of interest as one of several template-supplied shapes and colours it by tool
 * state. OnApplyTemplate looks up the shape parts. ApplyShape runs on Loaded and on each
 * CurrentShape change: it shows the part for the chosen shape, collapses the others, and sets
 * resizing, rotation and adorners on the RoiControl base. ApplySelectedState picks a visual state
 * from IsAutolearnTool, LogicalToolResult and IsSelected. It runs at construction, on template
 * application, on LogicalToolResult changes and on selection changes for non-polygon shapes.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Shapes;
using Common.Enums;
using Common.Helpers.SelectableCollection;
using VisionControlLibrary.Controls.ROI;
using VisionControlLibrary.Controls.ROI.Shapes;
using VisualState = System.Windows.VisualState;

namespace VisionControlLibrary.Controls
{
    /// <summary>
    /// Контрол для отображения ROI на VisionControl
    /// </summary>
    [TemplatePart(Name = "PART_Content", Type = typeof(System.Windows.Controls.ContentPresenter))]
    [TemplatePart(Name = "PART_CircularRoiShape", Type = typeof(CircularRoi))]
    [TemplatePart(Name = "PART_RectangleShape", Type = typeof(Rectangle))]
    [TemplatePart(Name = "PART_PieControl", Type = typeof(PieShape))]
    [TemplatePart(Name = "PART_EllipseShape", Type = typeof(Ellipse))]
    [ContentProperty("Content")]
    public class VisionToolRoiControl :
        RoiControl,
        IAddChild
    {
        // references to parts
        private CircularRoi _circularRoiShape = null;
        /// <summary>
        /// Template parts are null until OnApplyTemplate runs. A part found under its name but of
        /// another type makes the cast there throw InvalidCastException.
        /// </summary>
        private Ellipse _ellipseShape = null;
        private PieShape _pieControl = null;
        private Rectangle _rectangleShape = null;
        private PolygonalRoi _polygonCanvas = null;

        /// <summary>
        /// The default is false, which selects a Fails visual state. Any change reapplies the
        /// visual state.
        /// </summary>
        public static readonly DependencyProperty LogicalToolResultProperty =
            DependencyProperty.Register("LogicalToolResult", typeof(bool), typeof (VisionToolRoiControl), new UIPropertyMetadata(OnLogicalToolResultPropertyChanged));

        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(VisionToolRoiControl), new UIPropertyMetadata(null));


        /// <summary>
        /// The default is Rectangle. Each change calls ApplyShape with the new value.
        /// </summary>
        public static readonly DependencyProperty CurrentShapeProperty =
           DependencyProperty.Register("CurrentShape", typeof(Shapes), typeof(VisionToolRoiControl), new UIPropertyMetadata(Shapes.Rectangle, OnCurrentShapePropertyChanged));


        /// <summary>
        /// There is no change callback. A new value shows only at the next ApplySelectedState call.
        /// </summary>
        public static readonly DependencyProperty IsAutolearnToolProperty =
           DependencyProperty.Register("IsAutolearnTool", typeof(bool), typeof(VisionToolRoiControl), new UIPropertyMetadata(false));

        public static readonly DependencyProperty WideWidthProperty =
           DependencyProperty.Register("WideWidth", typeof(bool), typeof(VisionToolRoiControl), new UIPropertyMetadata(true));



        /// <summary>
        /// Для автолеарн. Если да - синий, нет - зеленый
        /// </summary>
        public bool IsAutolearnTool
        {
            get { return (bool)GetValue(IsAutolearnToolProperty); }
            set { SetValue(IsAutolearnToolProperty, value); }
        }

        /// <summary>
        /// Если да- красный, нет-зеленый
        /// </summary>
        public bool LogicalToolResult
        {
            get { return (bool)GetValue(LogicalToolResultProperty); }
            set { SetValue(LogicalToolResultProperty, value); }
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public Shapes CurrentShape
        {
            get { return (Shapes)GetValue(CurrentShapeProperty); }
            set { SetValue(CurrentShapeProperty, value); }
        }

        public bool WideWidth
        {
            get { return (bool)GetValue(WideWidthProperty); }
            set { SetValue(WideWidthProperty, value); }
        }

        /// <summary>
        /// Makes the theme style keyed on this type supply the template with the PART_ elements.
        /// </summary>
        static VisionToolRoiControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VisionToolRoiControl),
               new FrameworkPropertyMetadata(typeof(VisionToolRoiControl)));
        }

        /// <summary>
        /// Loaded reapplies CurrentShape because ApplyShape ignores calls made before the parts
        /// exist and while the control is not visible. The first ApplySelectedState runs before any
        /// template exists, so GoToState can find no states yet. OnApplyTemplate calls it again.
        /// </summary>
        public VisionToolRoiControl()
        {
            Loaded += (sender, e) =>
            {
                ApplyShape(CurrentShape);
            };
            AdornersApplied += OnAdornersApplied;
            AdornersRemoved += OnAdornersRemoved;
            SelectionChanged += OnSelectionChanged;
            ApplySelectedState();
        }

        private static void OnLogicalToolResultPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var roi = (VisionToolRoiControl)d;
            roi.ApplySelectedState();
        }

        /// <summary>
        /// For Polygon, the base handler still runs but the visual state is left as it was.
        /// </summary>
        protected override void OnSelectionChanged(Object sender, EventArgs e)
        {
            base.OnSelectionChanged(sender, e);
            if (CurrentShape != Shapes.Polygon)
            {
                ApplySelectedState();
            }
        }

        /// <summary>
        /// Priority: autolearn, then failure, then success. Selection picks the Focused or
        /// Unfocused variant. For example, IsAutolearnTool false, LogicalToolResult false and
        /// IsSelected true give FocusedFails.
        /// </summary>
        private void ApplySelectedState()
        {
            base.OnSelectionChanged(this, EventArgs.Empty);
            if (IsAutolearnTool)
            {
                VisualStateManager.GoToState(this, "AutolearnState", true);
            }
            else if (!LogicalToolResult)
            {
                VisualStateManager.GoToState(this, IsSelected ? "FocusedFails" : "UnfocusedFails", true);
            }
            else
            {
                VisualStateManager.GoToState(this, IsSelected ? "FocusedSuccess" : "UnfocusedSuccess", true);
            }
        }

        /// <summary>
        /// Only reaches the pie part when it exists and is not collapsed.
        /// </summary>
        private void OnAdornersRemoved(object sender, EventArgs e)
        {
            if (_pieControl == null || _pieControl.Visibility == Visibility.Collapsed)
            {
                return;
            }
            _pieControl.RemoveAdorners();
        }

        /// <summary>
        /// Also requires CurrentShape to be Pie. Pie adorners are cleared before being reapplied,
        /// so each application starts from none.
        /// </summary>
        private void OnAdornersApplied(object sender, EventArgs e)
        {
            if (_pieControl == null || _pieControl.Visibility == Visibility.Collapsed || CurrentShape != Shapes.Pie)
            {
                return;
            }
            _pieControl.RemoveAdorners();
            _pieControl.ApplyAdorners();
        }

        /// <summary>
        /// Objects of other types are ignored.
        /// </summary>
        private static void OnCurrentShapePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var roi = d as VisionToolRoiControl;
            if(roi == null)
                return;

            roi.ApplyShape((Shapes) e.NewValue);
        }

        /// <summary>
        /// Применяет форму фигуры
        /// </summary>
        private void ApplyShape(Shapes value)
        {
            // Does nothing until the rectangle, ellipse and circular parts are found and the
            // control is visible. Loaded reapplies the shape later.
            if (_rectangleShape == null
                ||
                _ellipseShape == null
                ||
                _circularRoiShape == null
                ||
                !IsVisible)
                return;

            Shapes shape = value;
            // The polygon part is optional. When present, it is visible only for Polygon.
            if (_polygonCanvas != null)
                _polygonCanvas.Visibility = shape == Shapes.Polygon ? Visibility.Visible : Visibility.Collapsed;
            switch (shape)
            {
                case Shapes.Rectangle:
                    _rectangleShape.Visibility = Visibility.Visible;
                    _ellipseShape.Visibility = Visibility.Collapsed;
                    _pieControl.Visibility = Visibility.Collapsed;
                    _circularRoiShape.Visibility = Visibility.Collapsed;
                    ProportionalResizing = false;
                    // A searching ROI keeps its current AllowRotation. Otherwise rotation is
                    // turned on.
                    if (!IsSearchingRoi) AllowRotation = true;
                    ApplyAdorners(0, false, false);
                    break;
                case Shapes.Ellipse:
                    _rectangleShape.Visibility = Visibility.Collapsed;
                    _ellipseShape.Visibility = Visibility.Visible;
                    _pieControl.Visibility = Visibility.Collapsed;
                    _circularRoiShape.Visibility = Visibility.Collapsed;
                    ProportionalResizing = false;
                    if (!IsSearchingRoi) AllowRotation = true;
                    ApplyAdorners(0, false, false);
                    break;
                case Shapes.Pie:
                    _rectangleShape.Visibility = Visibility.Collapsed;
                    _ellipseShape.Visibility = Visibility.Collapsed;
                    _pieControl.Visibility = Visibility.Visible;
                    _circularRoiShape.Visibility = Visibility.Collapsed;
                    ProportionalResizing = false;
                    if (!IsSearchingRoi) AllowRotation = true;
                    // Pie adorners are removed before the base adorners are applied, then added
                    // again afterwards.
                    _pieControl.RemoveAdorners();
                    ApplyAdorners(0, true, false);
                    _pieControl.ApplyAdorners();
                    break;
                // Circle reuses the ellipse part; the circular part stays collapsed in every case.
                // Rotation is turned off even for a searching ROI, and proportional resizing is
                // turned on.
                case Shapes.Circle:
                    _rectangleShape.Visibility = Visibility.Collapsed;
                    _ellipseShape.Visibility = Visibility.Visible;
                    _pieControl.Visibility = Visibility.Collapsed;
                    _circularRoiShape.Visibility = Visibility.Collapsed;
                    ProportionalResizing = true;
                    AllowRotation = false;
                    ApplyAdorners(0, false, true);
                    break;
                // ProportionalResizing and AllowRotation keep the values set by the previous
                // shape. Grid has no case, so only the polygon part is collapsed.
                case Shapes.Polygon:
                    _rectangleShape.Visibility = Visibility.Collapsed;
                    _ellipseShape.Visibility = Visibility.Collapsed;
                    _pieControl.Visibility = Visibility.Collapsed;
                    _circularRoiShape.Visibility = Visibility.Collapsed;
                    RemoveAdorners();
                    break;
            }
        }

        /// <summary>
        /// Only looks up parts and the visual state. The shape itself is applied on Loaded or on
        /// the next CurrentShape change.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _circularRoiShape = (CircularRoi)GetTemplateChild("PART_CircularRoiShape");
            _rectangleShape = (Rectangle)GetTemplateChild("PART_RectangleShape");
            _ellipseShape = (Ellipse)GetTemplateChild("PART_EllipseShape");
            _polygonCanvas = (PolygonalRoi)GetTemplateChild("PART_PolygonCanvas");
            _pieControl = (PieShape)GetTemplateChild("PART_PieControl");

            ApplySelectedState();
        }

        /// <summary>
        /// Child content declared in XAML replaces Content, so only the last child is kept.
        /// </summary>
        public void AddChild(object value)
        {
            Content = value;
        }

        /// <summary>
        /// The text becomes Content as a plain string.
        /// </summary>
        public void AddText(string text)
        {
            Content = text;
        }
    }
}
