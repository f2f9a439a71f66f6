namespace IVS_UI.Controls.OperatingModeControl.Helpers
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	/// End point of connections on a canvas item. Dragging from a connector to a connector of
	/// another item asks the canvas to add that connection.
	/// </summary>
	public class Connector : Control
	{
		private ConnectorDragAdorner _dragAdorner;

		public Connector()
		{
			Width = 8;
			Height = 8;
			Connections = new List<Connection>();
			LayoutUpdated += (s, e) => updateConnections();
		}

		/// <summary>
		/// The connections that end at this connector.
		/// </summary>
		public List<Connection> Connections { get; private set; }

		/// <summary>
		/// The nearest canvas item this connector belongs to.
		/// </summary>
		public ICanvasItem ParentDesignerItem
		{
			get { return findItem(this) as ICanvasItem; }
		}

		/// <summary>
		/// Centre of the connector in the coordinates of the canvas, or null off a canvas.
		/// </summary>
		public Point? GetPosition(Visual canvas)
		{
			if (canvas == null || !canvas.IsAncestorOf(this))
			{
				return null;
			}
			return TransformToAncestor(canvas).Transform(new Point(ActualWidth / 2, ActualHeight / 2));
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
			var radius = new Size(ActualWidth / 2, ActualHeight / 2);
			drawingContext.DrawEllipse(Background ?? Brushes.Gray, null, new Point(radius.Width, radius.Height), radius.Width, radius.Height);
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			var canvas = this.GetParent<ExtendedCanvas>();
			var layer = canvas != null ? AdornerLayer.GetAdornerLayer(canvas) : null;
			if (layer == null)
			{
				return;
			}
			_dragAdorner = new ConnectorDragAdorner(canvas, this);
			layer.Add(_dragAdorner);
			e.Handled = true;
		}

		/// <summary>
		/// The nearest ancestor that is a canvas item.
		/// </summary>
		private static DependencyObject findItem(DependencyObject element)
		{
			var parent = element.GetParent<DependencyObject>();
			while (parent != null && !(parent is ICanvasItem))
			{
				parent = parent.GetParent<DependencyObject>();
			}
			return parent;
		}

		private void updateConnections()
		{
			foreach (var connection in Connections)
			{
				connection.UpdatePathGeometry();
			}
		}

		/// <summary>
		/// Draws the line being dragged out of a connector and, on release over a connector of
		/// another item, adds the connection through the canvas.
		/// </summary>
		private sealed class ConnectorDragAdorner : Adorner
		{
			private readonly ExtendedCanvas _canvas;
			private readonly Connector _source;
			private readonly Pen _pen = new Pen(Brushes.DimGray, 1) { DashStyle = DashStyles.Dash };
			private Point _end;
			private Connector _hitConnector;

			public ConnectorDragAdorner(ExtendedCanvas canvas, Connector source)
				: base(canvas)
			{
				_canvas = canvas;
				_source = source;
				_end = source.GetPosition(canvas) ?? new Point();
				IsHitTestVisible = true;
				Loaded += (s, e) => CaptureMouse();
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				if (e.LeftButton != MouseButtonState.Pressed)
				{
					finish(false);
					return;
				}
				_end = e.GetPosition(_canvas);
				setHitConnector(findConnector(_end));
				InvalidateVisual();
				e.Handled = true;
			}

			protected override void OnMouseUp(MouseButtonEventArgs e)
			{
				finish(true);
				e.Handled = true;
			}

			protected override void OnRender(DrawingContext drawingContext)
			{
				base.OnRender(drawingContext);
				var start = _source.GetPosition(_canvas);
				if (start != null)
				{
					drawingContext.DrawLine(_pen, start.Value, _end);
				}
				// Transparent fill so the adorner keeps receiving the mouse over the whole canvas.
				drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
			}

			private void finish(bool connect)
			{
				var sink = _hitConnector;
				setHitConnector(null);
				if (IsMouseCaptured)
				{
					ReleaseMouseCapture();
				}
				var layer = AdornerLayer.GetAdornerLayer(_canvas);
				if (layer != null)
				{
					layer.Remove(this);
				}
				if (connect && sink != null)
				{
					_canvas.AddConnection(new Connection(_source, sink));
				}
			}

			private void setHitConnector(Connector connector)
			{
				if (_hitConnector == connector)
				{
					return;
				}
				setDragOver(_hitConnector, false);
				_hitConnector = connector;
				setDragOver(_hitConnector, true);
			}

			private static void setDragOver(Connector connector, bool value)
			{
				var item = connector != null ? connector.ParentDesignerItem as DesignerItem : null;
				if (item != null)
				{
					item.IsDragConnectionOver = value;
				}
			}

			/// <summary>
			/// The connector under the point, or the nearer connector of the item under it; never
			/// one of the dragged connector's own item.
			/// </summary>
			private Connector findConnector(Point point)
			{
				var hit = _canvas.InputHitTest(point) as DependencyObject;
				if (hit == null)
				{
					return null;
				}
				var connector = hit as Connector ?? hit.GetParent<Connector>();
				if (connector == null)
				{
					var item = findItem(hit);
					connector = item != null
						? item.GetChildObjects<Connector>().OrderBy(c => ((c.GetPosition(_canvas) ?? point) - point).Length).FirstOrDefault()
						: null;
				}
				if (connector == null || connector == _source || connector.ParentDesignerItem == _source.ParentDesignerItem)
				{
					return null;
				}
				return connector;
			}
		}
	}
}
