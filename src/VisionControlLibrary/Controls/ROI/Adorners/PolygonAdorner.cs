/*
 * Draws an editable polygon over an adorned element. Each added VisualPoint becomes a visual
 * child, blue lines join the centres of consecutive points, and an invisible Thumb shaped like the
 * polygon turns drags and arrow keys into MovePolygon events. Dragging a single point goes through
 * MoveElement.UpdatePosition with Bounds; if that reports a change, ElementShapeChanged runs and
 * the lines and thumb are rebuilt. Moving the whole polygon is not done here; subscribers to the
 * MovePolygon events must do it. ClosePolygonPath adds the edge from the last point back to the
 * first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using VisionControlLibrary.Controls.ROI.Adorners.Base;
using VisionControlLibrary.Controls.ROI.Shapes;

namespace VisionControlLibrary.Controls.ROI.Adorners
{
    public class PolygonAdorner : AdornerBase
    {
        #region Members

        private AdornedElement _adornedElement;
        /// <summary>
        /// Set by ClosePolygonPath. While true, redrawLines also draws the edge between the first
        /// and last points. RemovePoints does not reset it.
        /// </summary>
        private bool _isPolygonPathClosed;
        /// <summary>
        /// Null until redrawLines first runs with two or more points. After that it is replaced
        /// with a new Thumb on every redraw.
        /// </summary>
        private Thumb _moveThumb;
        /// <summary>
        /// Points in the order they were added. This order decides which points the edges join.
        /// </summary>
        private List<VisualPoint> _pointsList;
        /// <summary>
        /// Holds the points, lines and thumb together. Index order is render order, so children at
        /// lower indexes are drawn underneath.
        /// </summary>
        private VisualCollection _visualChildren;

        #endregion Members

        #region constructor

        public PolygonAdorner(AdornedElement adornedElement)
            : base(adornedElement)
        {
            if (adornedElement == null)
            {
                throw new ArgumentNullException("adornedElement");
            }

            initialize(adornedElement);            
        }

        #endregion

        #region Public Events

        public event EventHandler<DragDeltaEventArgs> MovePolygon;
        public event EventHandler MovePolygonStarted;
        public event EventHandler MovePolygonCompleted;

        #endregion

        #region Private Methods

        /// <summary>
        /// No points or lines exist until AddNewVisualPoint is called.
        /// </summary>
        private void initialize(AdornedElement adornedElement)
        {
            _adornedElement = adornedElement;            
            _visualChildren = new VisualCollection(this);
            _pointsList = new List<VisualPoint>();
        }

        /// <summary>
        /// Adds the point both as a visual child and to the ordered list, then hooks its drag
        /// events. The first point is only arranged. Each later point triggers a full rebuild, so
        /// the third point adds the edge between points 1 and 2.
        /// </summary>
        public void AddNewVisualPoint(VisualPoint point)
        {
            _visualChildren.Add(point);
            _pointsList.Add(point);

            point.DragDelta += onVisualElementDragDelta;
            point.DragStarted += DragStarted;
            point.DragCompleted += DragCompleted;

            if (_pointsList.Count < 2)
            {
                ArrangeOverride(new Size(AdornedElement.RenderSize.Width, AdornedElement.RenderSize.Height));
            }
            else
            {
                redrawLines();
            }
        }

        /// <summary>
        /// Lines and the thumb are cleared too, because they live in _visualChildren. _moveThumb
        /// still refers to the removed thumb.
        /// </summary>
        public void RemovePoints()
        {
            _pointsList.Clear();    
            _visualChildren.Clear();
        }

        /// <summary>
        /// Senders that are not VisualPoint are ignored. Redraws happen only when UpdatePosition
        /// returns true.
        /// </summary>
        private void onVisualElementDragDelta(object sender, DragDeltaEventArgs args)
        {
            VisualPoint visualPoint = sender as VisualPoint;
            if (visualPoint == null)
            {
                return;
            }

            if (Controls.ROI.ShapeChange.MoveElement.UpdatePosition(visualPoint,
                args.HorizontalChange, args.VerticalChange, Bounds))
            {
                ElementShapeChanged();
                redrawLines();
            }
        }

        /// <summary>
        /// With fewer than two points nothing is drawn, and any existing lines and thumb are left
        /// as they are.
        /// </summary>
        private void redrawLines()
        {
            if (_pointsList.Count < 2)
            {
                return;
            }

            //remove old lines
            int inx = 0;
            int numOfChildren = _visualChildren.Count;
            for (; inx < numOfChildren; inx++)
            {
                if (_visualChildren[inx] is Line)
                {
                    _visualChildren.RemoveAt(inx);
                    // Removing while walking forward shifts the next child into slot inx. Stepping
                    // back checks that slot again; for [Line, Line, Point], both lines are removed
                    // and the point stays.
                    inx--;
                    numOfChildren--;
                }
            }

            // Walks from the last pair down to the first, inserting each line at index 0. With 3
            // points, edge 2-1 goes in first and edge 1-0 then goes in front of it, so lines end
            // up in ascending order, all below the points.
            for (int i = (_pointsList.Count - 1); i >= 1; i--)
            {
                // Lines join point centres. A point with Left 10 and Width 6 has its centre X at
                // 13.
                var startPosition = new Point(_pointsList[i].Left + _pointsList[i].Width / 2,
                _pointsList[i].Top + _pointsList[i].Height / 2);

                var endPosition = new Point(_pointsList[i - 1].Left + _pointsList[i - 1].Width / 2,
                _pointsList[i - 1].Top + _pointsList[i - 1].Height / 2);

                Line line = getLine(startPosition, endPosition);
                _visualChildren.Insert(0, line);
            }

            // The closing edge is inserted at index 0, in front of the other lines.
            if (_isPolygonPathClosed)
            {
                var startPosition = new Point(_pointsList[0].Left + _pointsList[0].Width / 2,
                _pointsList[0].Top + _pointsList[0].Height / 2);

                var endPosition = new Point(_pointsList[_pointsList.Count - 1].Left + _pointsList[_pointsList.Count - 1].Width / 2,
                _pointsList[_pointsList.Count - 1].Top + _pointsList[_pointsList.Count - 1].Height / 2);

                Line line = getLine(startPosition, endPosition);
                _visualChildren.Insert(0, line);
            }

            // The thumb is rebuilt after the lines so it lands at index 0, beneath the lines and
            // the points. Point drags therefore still reach the points.
            rebuildMoveThumb();
            // Called directly so the new lines and thumb are positioned right away, using the
            // adorned element's render size.
            ArrangeOverride(new Size(AdornedElement.RenderSize.Width, AdornedElement.RenderSize.Height));
        }

        /// <summary>
        /// With fewer than two points the flag is stored but nothing is drawn until more points are
        /// added.
        /// </summary>
        public void ClosePolygonPath()
        {
            _isPolygonPathClosed = true;
            redrawLines();
        }

        /// <summary>
        /// Coordinates are in adorner space. ArrangeOverride gives each line the full adorner area,
        /// so X1/Y1/X2/Y2 are used as they are.
        /// </summary>
        private static Line getLine(Point startPosition, Point endPosition)
        {
            return new Line
            {
                Stroke = new SolidColorBrush(Colors.Blue),
                StrokeThickness = 1,
                X1 = startPosition.X,
                Y1 = startPosition.Y,
                X2 = endPosition.X,
                Y2 = endPosition.Y
            };
        }

        /// <summary>
        /// The thumb's template is a red Polygon through the point centres. A Polygon always closes
        /// its outline, so the draggable area covers the enclosed region even when the path is
        /// open. Opacity 0 hides it, but it can still be hit by the mouse.
        /// </summary>
        private void rebuildMoveThumb()
        {
            if (_moveThumb != null)
            {
                _visualChildren.Remove(_moveThumb);
            }

            _moveThumb = new Thumb();
            var template = new ControlTemplate(typeof(Thumb));
            var myPolygon = new FrameworkElementFactory(typeof(Polygon));
            var points = new PointCollection();
            foreach (VisualPoint visualPoint in _pointsList)
            {
                points.Add(new Point(visualPoint.Left + visualPoint.Width / 2,
                visualPoint.Top + visualPoint.Height / 2));
            }
            myPolygon.SetValue(Polygon.PointsProperty, points);
            myPolygon.SetValue(Polygon.FillProperty, new SolidColorBrush(Colors.Red));
            template.VisualTree = myPolygon;
            _moveThumb.Template = template;
            _moveThumb.Cursor = Cursors.SizeAll;
            _moveThumb.Opacity = 0.0;
            _moveThumb.Focusable = true;
            // Focus is requested again on Loaded and on mouse down, once the thumb is in the
            // visual tree. Arrow keys then reach OnMoveThumbOnKeyDown.
            _moveThumb.Focus();
            _moveThumb.IsTabStop = true;
            _moveThumb.DragDelta += OnMoveThumbOnDragDelta;
            _moveThumb.DragStarted += OnMoveThumbOnDragStarted;
            _moveThumb.DragCompleted += OnMoveThumbOnDragCompleted;
            _moveThumb.KeyDown += OnMoveThumbOnKeyDown;
            _moveThumb.Loaded += OnMoveThumbOnLoaded;
            _moveThumb.PreviewMouseDown += OnMoveThumbOnPreviewMouseDown;

            _visualChildren.Insert(0, _moveThumb);
        }

        private void OnMoveThumbOnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _moveThumb.Focus();
        }

        private void OnMoveThumbOnLoaded(object sender, RoutedEventArgs e)
        {
            _moveThumb.Focus();
        }

        /// <summary>
        /// Each arrow key raises started, one MovePolygon with a one-unit delta, then completed, so
        /// a key press acts as a complete one-step drag. Up gives -1 on Y because Y grows downward.
        /// Other keys do nothing.
        /// </summary>
        private void OnMoveThumbOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left)
            {
                var startedEventHandler = MovePolygonStarted;
                if (startedEventHandler != null)
                {
                    startedEventHandler(this, EventArgs.Empty);
                }

                var movePolygonEventHandler = MovePolygon;
                if (movePolygonEventHandler != null)
                {
                    movePolygonEventHandler(this, new DragDeltaEventArgs(-1, 0));
                }

                var completedEventHandler = MovePolygonCompleted;
                if (completedEventHandler != null)
                {
                    completedEventHandler(this, EventArgs.Empty);
                }
            }

            if (e.Key == Key.Right)
            {
                var startedEventHandler = MovePolygonStarted;
                if (startedEventHandler != null)
                {
                    startedEventHandler(this, EventArgs.Empty);
                }

                var movePolygonEventHandler = MovePolygon;
                if (movePolygonEventHandler != null)
                {
                    movePolygonEventHandler(this, new DragDeltaEventArgs(1, 0));
                }

                var completedEventHandler = MovePolygonCompleted;
                if (completedEventHandler != null)
                {
                    completedEventHandler(this, EventArgs.Empty);
                }
            }

            if (e.Key == Key.Up)
            {
                var startedEventHandler = MovePolygonStarted;
                if (startedEventHandler != null)
                {
                    startedEventHandler(this, EventArgs.Empty);
                }

                var movePolygonEventHandler = MovePolygon;
                if (movePolygonEventHandler != null)
                {
                    movePolygonEventHandler(this, new DragDeltaEventArgs(0, -1));
                }

                var completedEventHandler = MovePolygonCompleted;
                if (completedEventHandler != null)
                {
                    completedEventHandler(this, EventArgs.Empty);
                }
            }

            if (e.Key == Key.Down)
            {
                var startedEventHandler = MovePolygonStarted;
                if (startedEventHandler != null)
                {
                    startedEventHandler(this, EventArgs.Empty);
                }

                var movePolygonEventHandler = MovePolygon;
                if (movePolygonEventHandler != null)
                {
                    movePolygonEventHandler(this, new DragDeltaEventArgs(0, 1));
                }

                var completedEventHandler = MovePolygonCompleted;
                if (completedEventHandler != null)
                {
                    completedEventHandler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The three drag handlers forward thumb drags with this adorner as the sender. Args are
        /// passed unchanged, and no point is moved here.
        /// </summary>
        private void OnMoveThumbOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            var completedEventHandler = MovePolygonCompleted;
            if (completedEventHandler != null)
            {
                completedEventHandler(this, EventArgs.Empty);
            }
        }

        private void OnMoveThumbOnDragStarted(object sender, DragStartedEventArgs e)
        {
            var startedEventHandler = MovePolygonStarted;
            if (startedEventHandler != null)
            {
                startedEventHandler(this, EventArgs.Empty);
            }
        }

        private void OnMoveThumbOnDragDelta(object sender, DragDeltaEventArgs args)
        {
            var eventHandler = MovePolygon;
            if (eventHandler != null)
            {
                eventHandler(this, args);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Together with GetVisualChild, exposes _visualChildren to WPF so the points, lines and
        /// thumb are rendered and hit-tested.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return _visualChildren.Count;
            }
        }

        /// <summary>
        /// Each point is arranged at (0,0) with its own Width and Height; Left and Top are not
        /// applied here. Lines and the thumb get the whole final size because their coordinates are
        /// absolute within the adorner.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (VisualPoint visualPoint in _pointsList)
            {
                visualPoint.Arrange(new Rect(
                                    new Point(0, 0),
                                    new Size(visualPoint.Width, visualPoint.Height)));
            }

            foreach (Visual visual in _visualChildren)
            {
                if (visual is Line)
                {
                    var line = (Line)visual;
                    line.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
                }
            }

            if (_moveThumb != null)
            {
                _moveThumb.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
                // The adorner's ToolTip is copied to the thumb because the thumb covers the
                // polygon area under the mouse.
                _moveThumb.ToolTip = ToolTip;
            }

            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return _visualChildren[index];
        }

        #endregion
    }
}
