/*
 * Draws a scaled preview of a ScrollViewer's content with a thumb that marks the visible viewport.
 * Dragging the thumb scrolls the ScrollViewer, and every layout pass of the content recomputes the
 * preview scale, the thumb's size and its position. The viewport centre is kept as a fraction of
 * the extent, so that when the zoom changes the view can be scrolled back around the same point.
 * ScrollViewer must be set before the template is applied, or no handlers are wired and the
 * control stays inert.
 */
namespace VisionControlLibrary.Controls
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    using Common.Helpers;

    using Point = System.Windows.Point;

    /// <summary>
    /// OnApplyTemplate throws if either part is missing or of the wrong type.
    /// </summary>
    [TemplatePart(Name = "PART_ZoomThumb", Type = typeof(System.Windows.Controls.Primitives.Thumb))]
    [TemplatePart(Name = "PART_ZoomCanvas", Type = typeof(Canvas))]
    public class RegionViewControl : Control
    {
        /// <summary>
        /// The ScrollViewer's content; its LayoutTransform supplies the zoom, and its LayoutUpdated
        /// event drives Refresh.
        /// </summary>
        private FrameworkElement _designerCanvas;

        /// <summary>
        /// Variable used for calcullating scale of zoom viewer 
        /// </summary>
        private double _zoom;

        /// <summary>
        /// Its Background must be a VisualBrush, which RefreshPreviewImage casts, and its actual
        /// size is the area the preview is fitted into.
        /// </summary>
        private Canvas _zoomCanvas;

        private Thumb _zoomThumb;

        /// <summary>
        /// Registered without a change callback, so setting it after the template is applied wires
        /// nothing new.
        /// </summary>
        public static readonly DependencyProperty ScrollViewerProperty =
            DependencyProperty.Register("ScrollViewer", typeof(ScrollViewer), typeof(RegionViewControl));

        /// <summary>
        /// Initializes a new instance of the RegionViewControl class.
        /// </summary>
        public RegionViewControl()
        {
            IsVisibleChanged += RegionViewControl_IsVisibleChanged;
        }

        private void RegionViewControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as RegionViewControl;
            if (control == null) return;

            // Only the change to visible recentres the stored centre; becoming hidden is ignored.
            if ((bool)e.NewValue)
            {
                control.CentrilizeViewport();
            }
        }

        /// <summary>
        /// Static constructor that associates the default DefaultStyleKeyProperty.OverrideMetadata to the RegionViewControl class type.
        /// </summary>
        static RegionViewControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RegionViewControl), new FrameworkPropertyMetadata(typeof(RegionViewControl)));
        }

        public ScrollViewer ScrollViewer
        {
            get
            {
                return (ScrollViewer)GetValue(ScrollViewerProperty);
            }
            set
            {
                SetValue(ScrollViewerProperty, value);
            }
        }

        /// <summary>
        /// Refresh uses these fractions only when the computed scale differs from _scale, so
        /// recentring shows on the next scale change.
        /// </summary>
        private void CentrilizeViewport()
        {
            _centerX = .5d; //Centrilize the viewport
            _centerY = .5d; //Centrilize the viewport
        }

        public override void OnApplyTemplate()
        {
            // Without a ScrollViewer the method returns quietly and leaves the template parts
            // unread.
            if (ScrollViewer == null) return;

            _designerCanvas = ScrollViewer.Content as FrameworkElement;
            if (_designerCanvas == null)
                throw new System.NullReferenceException("DesignerCanvas must not be null!");

            _zoomThumb = GetTemplateChild("PART_ZoomThumb") as System.Windows.Controls.Primitives.Thumb;
            if (_zoomThumb == null)
                throw new System.Collections.Generic.KeyNotFoundException("PART_ZoomThumb template is missing!");

            _zoomCanvas = GetTemplateChild("PART_ZoomCanvas") as System.Windows.Controls.Canvas;
            if (_zoomCanvas == null)
                throw new System.Collections.Generic.KeyNotFoundException("PART_ZoomCanvas template is missing!");

            _designerCanvas.LayoutUpdated += OnDesignerCanvasLayoutUpdated;
            _zoomThumb.DragDelta += OnThumbDragDelta;
        }

        /// <summary>
        /// Last scale applied by Refresh; it starts at 0, so the first Refresh always scrolls to
        /// the stored centre.
        /// </summary>
        private double _scale;

        private double _centerX;

        private double _centerY;

        /// <summary>
        /// Thumb movement is in preview pixels; dividing by scale converts it to content pixels,
        /// e.g. a 5 px drag at scale 0.1 scrolls 50 px.
        /// </summary>
        private void Scroll(double horizontalOffset, double verticalOffset)
        {
            double scale, xOffset, yOffset;
            InvalidateScale(out scale, out xOffset, out yOffset);

            ScrollViewer.ScrollToHorizontalOffset(ScrollViewer.HorizontalOffset + (horizontalOffset / scale));
            ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset + (verticalOffset / scale));
            // E.g. offset 200, viewport 400, extent 1000 gives (200 + 200) / 1000 = 0.4.
            _centerX = (ScrollViewer.HorizontalOffset + ScrollViewer.ViewportWidth / 2) / ScrollViewer.ExtentWidth;
            _centerY = (ScrollViewer.VerticalOffset + ScrollViewer.ViewportHeight / 2) / ScrollViewer.ExtentHeight;
        }

        private void Refresh()
        {
            double scale, xOffset, yOffset;
            InvalidateScale(out scale, out xOffset, out yOffset);

            RefreshPreviewImage();

            var width = ScrollViewer.ViewportWidth * scale;
            var height = ScrollViewer.ViewportHeight * scale;

            // When the viewport is larger than the zoomed content, the thumb is sized to the whole
            // content, so it never exceeds the preview.
            _zoomThumb.Width = (ScrollViewer.ViewportWidth > _designerCanvas.ActualWidth * _zoom ? _designerCanvas.ActualWidth * scale : width);
            _zoomThumb.Height = (ScrollViewer.ViewportHeight > _designerCanvas.ActualHeight * _zoom ? _designerCanvas.ActualHeight * scale : height);

            // On a zoom change, scroll so the remembered centre fraction lands in the middle of
            // the viewport again.
            if (_scale != scale)
            {
                _scale = scale;
                ScrollViewer.ScrollToHorizontalOffset(_centerX * ScrollViewer.ExtentWidth - ScrollViewer.ViewportWidth / 2);
                ScrollViewer.ScrollToVerticalOffset(_centerY * ScrollViewer.ExtentHeight - ScrollViewer.ViewportHeight / 2);
            }

            // The thumb sits at the centring offset plus the scroll offset mapped into preview
            // pixels.
            Canvas.SetLeft(_zoomThumb, xOffset + ScrollViewer.HorizontalOffset * scale);
            Canvas.SetTop(_zoomThumb, yOffset + ScrollViewer.VerticalOffset * scale);
        }

        private void RefreshPreviewImage()
        {
            var designControl = (FrameworkElement)ScrollViewer.Content;
            var canvasRect = new Size(designControl.ActualWidth, designControl.ActualHeight);

            var brush = (VisualBrush)_zoomCanvas.Background;
            // Previews the first Grid among the content's children; First throws if there is none.
            brush.Visual = designControl.GetChildObjects<Grid>().First();

            brush.ViewboxUnits = BrushMappingMode.Absolute;
            // Absolute units over the content's full actual size make the brush show the whole
            // content.
            brush.Viewbox = new Rect(0, 0, canvasRect.Width, canvasRect.Height);
        }

        void OnThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            Scroll(e.HorizontalChange, e.VerticalChange);
        }

        void OnDesignerCanvasLayoutUpdated(object sender, System.EventArgs e)
        {
            // Runs on every layout pass of the content, keeping the preview and thumb in step with
            // scrolling and zoom.
            Refresh();
        }

        /// <summary>
        /// This whole thing is required because ScrollViewver.ViewportWidth/Height is wrong when page is zoomed to certain values (eg 125%, 175%) 
        /// </summary>
        private void InvalidateScale(out double scale, out double xOffset, out double yOffset)
        {
            // Only a ScaleTransform inside a TransformGroup is found; any other LayoutTransform
            // yields scale 1 with no offsets.
            TransformGroup group = _designerCanvas.LayoutTransform as TransformGroup;
            ScaleTransform scaleTransform = null;
            if (group != null)
                scaleTransform = (ScaleTransform)group.Children.FirstOrDefault(t => t is ScaleTransform);
            if (scaleTransform == null)
            {
                scale = 1;
                xOffset = 0;
                yOffset = 0;
                return;
            }

            _zoom = scaleTransform.ScaleX;
            // If the viewport is wider than the zoomed content, the unzoomed width is used,
            // otherwise the zoomed width; the height branch applies ScaleY.
            double actualWidth = (ScrollViewer.ViewportWidth > _designerCanvas.ActualWidth * _zoom ? _designerCanvas.ActualWidth : _designerCanvas.ActualWidth * _zoom);
            double actualHeight = (ScrollViewer.ViewportHeight > _designerCanvas.ActualHeight * _zoom ? _designerCanvas.ActualHeight : _designerCanvas.ActualHeight * scaleTransform.ScaleY);
            double hRatio = _zoomCanvas.ActualWidth / actualWidth;
            double vRatio = _zoomCanvas.ActualHeight / actualHeight;
            // The smaller ratio makes the whole content fit; the offsets centre it, e.g. a 200x100
            // canvas and 1000x1000 content give scale 0.1, xOffset 50, yOffset 0.
            scale = (hRatio < vRatio ? hRatio : vRatio);
            xOffset = (_zoomCanvas.ActualWidth - scale * actualWidth) / 2;
            yOffset = (_zoomCanvas.ActualHeight - scale * actualHeight) / 2;
        }
    }
}
