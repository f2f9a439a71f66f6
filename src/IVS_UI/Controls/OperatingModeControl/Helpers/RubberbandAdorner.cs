namespace IVS_UI.Controls.OperatingModeControl.Helpers
{
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	/// Rubber-band selection on a canvas: it takes the mouse from the start point, draws the
	/// rectangle to the pointer and selects the selectable children the rectangle touches. It
	/// removes itself when the button is released.
	/// </summary>
	public class RubberbandAdorner : Adorner
	{
		private readonly ExtendedCanvas _canvas;
		private readonly Point? _startPoint;
		private Point? _endPoint;
		private readonly Pen _pen = new Pen(Brushes.LightSlateGray, 1) { DashStyle = new DashStyle(new double[] { 2 }, 1) };

		public RubberbandAdorner(ExtendedCanvas canvas, Point? dragStartPoint)
			: base(canvas)
		{
			_canvas = canvas;
			_startPoint = dragStartPoint;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				if (!IsMouseCaptured)
				{
					CaptureMouse();
				}
				_endPoint = e.GetPosition(this);
				updateSelection();
				InvalidateVisual();
			}
			else if (IsMouseCaptured)
			{
				ReleaseMouseCapture();
			}
			e.Handled = true;
		}

		protected override void OnMouseUp(MouseButtonEventArgs e)
		{
			if (IsMouseCaptured)
			{
				ReleaseMouseCapture();
			}
			var layer = AdornerLayer.GetAdornerLayer(_canvas);
			if (layer != null)
			{
				layer.Remove(this);
			}
			e.Handled = true;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
			// Transparent fill so the adorner gets the mouse over the whole canvas.
			drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
			if (_startPoint != null && _endPoint != null)
			{
				drawingContext.DrawRectangle(Brushes.Transparent, _pen, new Rect(_startPoint.Value, _endPoint.Value));
			}
		}

		private void updateSelection()
		{
			if (_startPoint == null || _endPoint == null)
			{
				return;
			}
			foreach (var item in _canvas.SelectedItems)
			{
				item.IsSelected = false;
			}
			_canvas.SelectedItems.Clear();

			var rubberBand = new Rect(_startPoint.Value, _endPoint.Value);
			foreach (UIElement child in _canvas.Children)
			{
				var selectable = child as ISelectable;
				if (selectable == null || child is Connection || child.Visibility != Visibility.Visible)
				{
					continue;
				}
				var bounds = child.TransformToAncestor(_canvas).TransformBounds(new Rect(child.RenderSize));
				if (rubberBand.IntersectsWith(bounds))
				{
					selectable.IsSelected = true;
					_canvas.SelectedItems.Add(selectable);
				}
			}
		}
	}
}
