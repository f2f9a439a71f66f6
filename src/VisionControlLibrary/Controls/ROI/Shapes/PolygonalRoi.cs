/*
 * Lets the user draw, then edit, a polygon region inside a ToolsPresenter. While the polygon is
 * open, each left click on the presenter appends a vertex, and a right-button release with at
 * least two vertices closes it. The PolygonAdorner then shows one handle per vertex. Handle moves
 * and whole-polygon drags write back into the points of the Polygon template part. PointCollection
 * is pointed back at the polygon's collection whenever the handles are rebuilt. Selection and
 * visibility decide whether the adorner exists, and LogicalToolResult together with IsSelected
 * picks the visual state.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using VisionControlLibrary.Controls.ROI.ShapeChange;
using Common.Helpers.SelectableCollection;
using VisionControlLibrary.Controls.ROI.Adorners;
#endregion

namespace VisionControlLibrary.Controls.ROI.Shapes
{
	[TemplatePart (Name = "PART_BackGrid", Type = typeof (System.Windows.Controls.Grid))]
	[TemplatePart (Name = "PART_Polygon", Type = typeof (Polygon))]
	public class PolygonalRoi : AdornedElement, ISelectable
	{
		#region Constants

		/// <summary>
		/// Handles are squares of 2·POINT_RADIUS placed by their top-left corner. A vertex at (100,
		/// 40) gets a handle at Left 97, Top 37, and the position handler adds 3 back to recover
		/// the vertex.
		/// </summary>
		private const int POINT_RADIUS = 3;

		#endregion

		#region Dependency Properties

		/// <summary>
		/// Only false selects the failure states; null counts as success.
		/// </summary>
		public static readonly DependencyProperty LogicalToolResultProperty =
			DependencyProperty.Register ("LogicalToolResult", typeof (bool?), typeof (PolygonalRoi), new UIPropertyMetadata (null, onLogicalToolResultPropertyChanged));

		public bool? LogicalToolResult
		{
			get { return (bool?) GetValue (LogicalToolResultProperty); }
			set { SetValue (LogicalToolResultProperty, value); }
		}

		/// <summary>
		/// Setting this after the template is applied replaces the polygon's points.
		/// redrawVisualPoints later points it back at the polygon's own collection.
		/// </summary>
		public static readonly DependencyProperty PointCollectionProperty =
			DependencyProperty.Register ("PointCollection", typeof (PointCollection), typeof (PolygonalRoi),
			                             new UIPropertyMetadata (null, onPointCollectionPropertyChanged));

		public PointCollection PointCollection
		{
			get { return (PointCollection) GetValue (PointCollectionProperty); }
			set { SetValue (PointCollectionProperty, value); }
		}

		private static void onLogicalToolResultPropertyChanged (DependencyObject d,
		                                                        DependencyPropertyChangedEventArgs e)
		{
			var polygonalRoi = (PolygonalRoi) d;
			polygonalRoi.applyVisualState ();
		}

		/// <summary>
		/// For example, selected with false gives FocusedFails, and unselected with null gives
		/// UnfocusedSuccess.
		/// </summary>
		private void applyVisualState ()
		{
			if (LogicalToolResult == true || LogicalToolResult == null)
				VisualStateManager.GoToState (this, IsSelected ? "FocusedSuccess" : "UnfocusedSuccess", true);
			else
				VisualStateManager.GoToState (this, IsSelected ? "FocusedFails" : "UnfocusedFails", true);
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// Whenever _polygonAdorner is non-null, this holds the layer it was added to, because
		/// applyAdorners creates the adorner only after finding the layer and removeAdorners clears
		/// both.
		/// </summary>
		private AdornerLayer _adornerLayer;
		/// <summary>
		/// Holds movement limits built from the inherited bounding rectangle. It stays null until
		/// BoundingRectChanged fires.
		/// </summary>
		private ElementBounds _bounds;
		/// <summary>
		/// False while vertices are still being added. It is set by a right-button close or by a
		/// template applied to existing points, and nothing in this class clears it.
		/// </summary>
		private bool _isClosed;
		private ToolsPresenter _parentImageRegion;
		private Polygon _polygon;
		private PolygonAdorner _polygonAdorner;

		/// <summary>
		/// Top-left corner of the points' bounding box, taken when a drag starts. Every drag step
		/// begins its bounds check from here.
		/// </summary>
		private double _fixedLeft;
		private double _fixedTop;

		#endregion

		#region Ctor & Where

		static PolygonalRoi ()
		{
			DefaultStyleKeyProperty.OverrideMetadata (typeof (PolygonalRoi),
			                                          new FrameworkPropertyMetadata (typeof (PolygonalRoi)));
		}

		/// <summary>
		/// The ToolTip descriptor hook copies later tooltip changes onto the current adorner.
		/// </summary>
		public PolygonalRoi ()
		{
			Loaded += onLoaded;
			IsVisibleChanged += onIsVisibleChanged;
			MouseLeftButtonDown += onLeftButtonDown;
			BoundingRectChanged += onBoundingRectChanged;
			DependencyPropertyDescriptor.FromProperty (ToolTipProperty,
			                                           typeof (PolygonalRoi))
			                            .AddValueChanged (this, onToolTipPropertyChanged);
		}

		/// <summary>
		/// Detaches every handler applyAdorners added, so a discarded adorner no longer moves or
		/// refocuses this region.
		/// </summary>
		private void removeAdorners ()
		{
			if (_polygonAdorner != null)
			{
				_adornerLayer.Remove (_polygonAdorner);
				_polygonAdorner.Bounds = null;
				_polygonAdorner.GotFocus -= onGotFocus;
				_polygonAdorner.LostFocus -= onLostFocus;
				_polygonAdorner.MovePolygon -= onPolygonAdornerOnMovePolygon;
				_polygonAdorner.MovePolygonStarted -= onPolygonAdornerOnMovePolygonStarted;
				_polygonAdorner.MovePolygonCompleted -= onPolygonAdornerOnMovePolygonCompleted;
				_polygonAdorner.PreviewMouseRightButtonDown -= onPolygonAdornerOnPreviewMouseRightButtonDown;

				_polygonAdorner = null;
			}

			_adornerLayer = null;
		}

		private void applyAdorners ()
		{
			_adornerLayer = AdornerLayer.GetAdornerLayer (this);

			// Without a layer no adorner is made; a later Loaded, visibility or selection change
			// tries again.
			if (_adornerLayer == null)
			{
				return;
			}

			if (_polygonAdorner == null)
			{
				_polygonAdorner = new PolygonAdorner (this);
				_polygonAdorner.GotFocus += onGotFocus;
				_polygonAdorner.LostFocus += onLostFocus;
				_adornerLayer.Add (_polygonAdorner);
				// Bounds is set before redrawVisualPoints, so the new handles are created with
				// limits already known.
				_polygonAdorner.Bounds = _bounds;
				redrawVisualPoints ();

				_polygonAdorner.MovePolygon += onPolygonAdornerOnMovePolygon;
				_polygonAdorner.MovePolygonStarted += onPolygonAdornerOnMovePolygonStarted;
				_polygonAdorner.MovePolygonCompleted += onPolygonAdornerOnMovePolygonCompleted;
				_polygonAdorner.PreviewMouseRightButtonDown += onPolygonAdornerOnPreviewMouseRightButtonDown;
				VisualStateManager.GoToState (this, _polygonAdorner.IsFocused ? "GotFocus" : "LostFocus", true);
				_polygonAdorner.ToolTip = ToolTip;
			}
		}

		#endregion

		#region Public Methods

		public override void OnApplyTemplate ()
		{
			base.OnApplyTemplate ();

			if (DesignerProperties.GetIsInDesignMode (this))
			{
				return;
			}

			_polygon = (Polygon) GetTemplateChild ("PART_Polygon");

			// Drawing, closing and deselection all come from the presenter's mouse events, so a
			// region outside a ToolsPresenter throws here.
			_parentImageRegion = this.GetParent<ToolsPresenter> ();
			if (_parentImageRegion == null)
			{
				throw new NotSupportedException ("This control must have at least one ImageRegionControl as Parent.");
			}

			_parentImageRegion.PreviewMouseDown += onParentImageRegionOnPreviewMouseDown;
			_parentImageRegion.PreviewMouseRightButtonUp += onPreviewMouseRightButtonUp;

			// Null or empty points start a drawing session with a cross cursor. Existing points
			// are treated as a finished, closed polygon.
			if (PointCollection == null || PointCollection.Count == 0)
			{
				PointCollection = new PointCollection ();
				_parentImageRegion.Cursor = Cursors.Cross;
			}
			else
			{
				_isClosed = true;
				_parentImageRegion.Cursor = Cursors.Arrow;
				redrawVisualPoints ();
			}
		}

		/// <summary>
		/// Shifts each vertex and assigns a new collection to the polygon. PointCollection catches
		/// up only on the next redrawVisualPoints. Before the template supplies the polygon, the
		/// method does nothing.
		/// </summary>
		public void OffsetPolygonPoints (Point offset)
		{
			var newPoints = new PointCollection ();
			if (_polygon == null)
				return;

			foreach (var coordinate in _polygon.Points)
			{
				coordinate.Offset (offset.X, offset.Y);
				newPoints.Add (coordinate);
			}

			_polygon.Points = newPoints;
		}

		#endregion

		#region Private Methods

		private void redrawVisualPoints ()
		{
			if (_polygon == null)
			{
				return;
			}

			if (_polygonAdorner == null)
			{
				return;
			}

			if (!IsVisible)
			{
				return;
			}

			if (_polygon.Points == null)
			{
				return;
			}

			_polygonAdorner.RemovePoints ();
			// Makes the dependency property and the polygon share one collection, with the
			// polygon's points taking precedence, so in-place vertex edits show through
			// PointCollection.
			PointCollection = _polygon.Points;
			_polygon.Points = PointCollection;

			for (int i = 0; i < _polygon.Points.Count; i++)
			{
				var p = _polygon.Points[i];

				// PointId is the vertex index that the position handler writes back to, so vertex
				// order must stay fixed between redraws.
				var newVisualPoint = new VisualPoint
				                     {
					                     Width = POINT_RADIUS*2,
					                     Height = POINT_RADIUS*2,
					                     Top = p.Y - POINT_RADIUS,
					                     Left = p.X - POINT_RADIUS,
					                     PointId = i
				                     };
				newVisualPoint.PositionChanged += onVisualPointOnPositionChanged;
				_polygonAdorner.AddNewVisualPoint (newVisualPoint);
			}

			// Only a closed polygon gets its last-to-first edge in the adorner.
			if (_isClosed)
			{
				_polygonAdorner.ClosePolygonPath ();
			}

			applyVisualState ();
		}

		#endregion

		#region Event Handler

		private void onLostFocus (object sender, RoutedEventArgs e)
		{
			VisualStateManager.GoToState (this, "LostFocus", true);
		}

		private void onGotFocus (object sender, RoutedEventArgs e)
		{
			VisualStateManager.GoToState (this, "GotFocus", true);
		}

		private static void onPointCollectionPropertyChanged (DependencyObject d,
		                                                      DependencyPropertyChangedEventArgs e)
		{
			var polygonalRoi = (PolygonalRoi) d;
			if (polygonalRoi._polygon == null)
			{
				return;
			}

			polygonalRoi._polygon.Points = (PointCollection) e.NewValue;
		}

		private void onToolTipPropertyChanged (object sender, EventArgs e)
		{
			if (_polygonAdorner != null)
				_polygonAdorner.ToolTip = ToolTip;
		}

		private void onPolygonAdornerOnPreviewMouseRightButtonDown (object sender,
		                                                            MouseButtonEventArgs e)
		{
			if (ContextMenu != null)
			{
				ContextMenu.PlacementTarget = this;
				ContextMenu.IsOpen = true;
				e.Handled = true;
			}
		}

		private void onLoaded (object sender, RoutedEventArgs e)
		{
			if (IsVisible)
			{
				applyAdorners ();
			}
		}

		/// <summary>
		/// Rebuilt on each change and pushed straight to an existing adorner. A later adorner
		/// receives it in applyAdorners.
		/// </summary>
		private void onBoundingRectChanged (object sender, EventArgs e)
		{
			_bounds = new ElementBounds {RespectBoundingRect = true};
			_bounds.BoundingRect = new Rect (BoundingLeft, BoundingTop,
			                                 BoundingWidth, BoundingHeight);

			if (_polygonAdorner != null)
				_polygonAdorner.Bounds = _bounds;
		}

		/// <summary>
		/// Shows the adorner again and rebuilds the handles at the moved vertices, which also syncs
		/// PointCollection.
		/// </summary>
		private void onPolygonAdornerOnMovePolygonCompleted (object sender, EventArgs e)
		{
			_polygonAdorner.Opacity = 1;
			redrawVisualPoints ();
		}

		/// <summary>
		/// Min throws InvalidOperationException if the polygon has no points. Hiding the adorner
		/// keeps stale handles out of view during the drag.
		/// </summary>
		private void onPolygonAdornerOnMovePolygonStarted (object sender, EventArgs e)
		{
			//Normal situation the top and left is not zero
			_fixedTop = _polygon.Points.Min (p => p.Y);
			_fixedLeft = _polygon.Points.Min (p => p.X);

			_polygonAdorner.Opacity = 0;
		}

		/// <summary>
		/// Wraps the polygon's bounding box in a temporary AdornedElement at the drag-start corner,
		/// so MoveElement.UpdatePosition can apply the drag against _bounds. When it returns true,
		/// the points shift by the gap between the element's new corner and their current corner.
		/// For example, element.Left 115 with a current minimum X of 110 moves every vertex by 5.
		/// </summary>
		private void onPolygonAdornerOnMovePolygon (object sender, DragDeltaEventArgs args)
		{
			var delta_X = args.HorizontalChange;
			var delta_Y = args.VerticalChange;

			var element = new AdornedElement
			                     {
				                     Left = _fixedLeft,
				                     Top = _fixedTop,
				                     Width = _polygon.Points.Max (p => p.X) - _polygon.Points.Min (p => p.X),
				                     Height = _polygon.Points.Max (p => p.Y) - _polygon.Points.Min (p => p.Y),
				                     ElementsGroup = ElementsGroup
			                     };

			if (MoveElement.UpdatePosition (element, delta_X, delta_Y, _bounds))
			{
				//offset polygon coordinates to adjust to new coordinate system
				OffsetPolygonPoints (new Point (element.Left - _polygon.Points.Min (p => p.X),
				                                element.Top - _polygon.Points.Min (p => p.Y)));
			}
		}

		/// <summary>
		/// Deselecting removes the adorner and its handles, and selecting recreates them, but only
		/// while visible. SelectionChanged is raised in every case.
		/// </summary>
		private static void onIsSelectedPropertyChanged (DependencyObject d,
		                                                 DependencyPropertyChangedEventArgs e)
		{
			var polygonalRoi = d as PolygonalRoi;
			if (polygonalRoi == null)
			{
				return;
			}

			if ((bool) e.NewValue == false)
			{
				if (polygonalRoi.IsVisible)
				{
					polygonalRoi.removeAdorners ();
					polygonalRoi.applyVisualState ();
				}
			}
			else if (polygonalRoi.IsVisible)
			{
				polygonalRoi.applyAdorners ();
				polygonalRoi.applyVisualState ();
			}

			//fire the selection changed event
			if (polygonalRoi.SelectionChanged != null)
				polygonalRoi.SelectionChanged(polygonalRoi, new SelectionChangedEventArgs(false));
		}

		/// <summary>
		/// AddToSelectionGroup is true only while IsSelected is being set, and only when Control is
		/// the sole modifier held.
		/// </summary>
		private void onLeftButtonDown (object sender, MouseButtonEventArgs e)
		{
			AddToSelectionGroup = Keyboard.Modifiers == ModifierKeys.Control;
			IsSelected = true;
			AddToSelectionGroup = false;
		}

		/// <summary>
		/// Hiding also restores the arrow cursor. Showing puts the cross back only while the
		/// polygon is still open.
		/// </summary>
		private void onIsVisibleChanged (object sender, DependencyPropertyChangedEventArgs e)
		{
			if ((bool) e.NewValue == false)
			{
				removeAdorners ();
				if (_parentImageRegion != null)
				{
					_parentImageRegion.Cursor = Cursors.Arrow;
				}
			}
			else
			{
				applyAdorners ();
				applyVisualState ();
				if (!_isClosed && _parentImageRegion != null)
				{
					_parentImageRegion.Cursor = Cursors.Cross;
				}
			}
		}

		/// <summary>
		/// Converts a moved handle back into its vertex: the handle's top-left corner plus
		/// POINT_RADIUS. Handles with PointId -1 are ignored.
		/// </summary>
		private void onVisualPointOnPositionChanged (object sender, EventArgs e)
		{
			var visualPoint = sender as VisualPoint;

			if (visualPoint == null)
			{
				return;
			}
			if (visualPoint.PointId == -1)
			{
				return;
			}

			var newPointX = visualPoint.Left + POINT_RADIUS;
			var newPointY = visualPoint.Top + POINT_RADIUS;

			var coordinateId = visualPoint.PointId;
			// Point is a struct, so this is a copy. Removing and reinserting at the same index
			// stores the edit without shifting the other indexes.
			var coordinate = _polygon.Points[coordinateId];

			coordinate.X = newPointX;
			coordinate.Y = newPointY;

			_polygon.Points.RemoveAt (coordinateId);
			_polygon.Points.Insert (coordinateId, coordinate);
		}

		/// <summary>
		/// Runs in the tunnelling phase on the presenter, so it sees each click before any child
		/// does. A region without an adorner ignores clicks.
		/// </summary>
		private void onParentImageRegionOnPreviewMouseDown (object sender, MouseButtonEventArgs e)
		{
			if (_polygonAdorner == null)
			{
				return;
			}

			if (e.ChangedButton == MouseButton.Left)
			{
				if (!_isClosed)
				{
					// The position is relative to the presenter. Marking the event handled stops
					// the click from going on to other handlers.
					var newCoordinates = e.GetPosition (_parentImageRegion);
					_polygon.Points.Insert (_polygon.Points.Count, newCoordinates);

					redrawVisualPoints ();
					e.Handled = true;
				}
			}

			// A plain left click anywhere in the presenter deselects a closed region. A click on
			// this region can then reselect it through onLeftButtonDown, whose bubbling event
			// follows this tunnelling one.
			if (e.ChangedButton == MouseButton.Left)
			{
				if (Keyboard.Modifiers == ModifierKeys.None && _isClosed)
				{
					IsSelected = false;
				}
			}
		}

		/// <summary>
		/// With fewer than two vertices the release is ignored and drawing continues. Otherwise the
		/// region closes, the cursor returns to the arrow, and the handles are redrawn with the
		/// closing edge.
		/// </summary>
		private void onPreviewMouseRightButtonUp (object sender, MouseButtonEventArgs e)
		{
			if (!_isClosed)
			{
				if (_polygon.Points.Count < 2)
				{
					return;
				}

				_isClosed = true;
				_parentImageRegion.Cursor = Cursors.Arrow;

				redrawVisualPoints ();
				e.Handled = true;
			}
		}

		#endregion

		#region ISelectable Members

		/// <summary>
		/// Raised after every IsSelected change, whether or not the region is visible.
		/// </summary>
		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register ("IsSelected", typeof (bool), typeof (PolygonalRoi),
			                             new UIPropertyMetadata (false, onIsSelectedPropertyChanged));

		public bool IsSelected
		{
			get { return (bool) GetValue (IsSelectedProperty); }
			set { SetValue (IsSelectedProperty, value); }
		}
		#endregion
	}
}
