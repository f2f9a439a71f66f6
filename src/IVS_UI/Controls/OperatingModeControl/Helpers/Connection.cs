namespace IVS_UI.Controls.OperatingModeControl.Helpers
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	/// Arrow symbol drawn at one end of a connection.
	/// </summary>
	public enum ArrowSymbol
	{
		None,
		Arrow
	}

	/// <summary>
	/// Line on a canvas between two connectors. It follows the connectors when they move, is
	/// highlighted while IsActivate is set and can be selected with the mouse.
	/// </summary>
	public class Connection : Control, ISelectable
	{
		private const double ARROW_LENGTH = 8;

		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool),
			typeof(Connection), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty IsActivateProperty = DependencyProperty.Register("IsActivate", typeof(bool),
			typeof(Connection), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty SourceArrowSymbolProperty = DependencyProperty.Register("SourceArrowSymbol",
			typeof(ArrowSymbol), typeof(Connection), new FrameworkPropertyMetadata(ArrowSymbol.None, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty SinkArrowSymbolProperty = DependencyProperty.Register("SinkArrowSymbol",
			typeof(ArrowSymbol), typeof(Connection), new FrameworkPropertyMetadata(ArrowSymbol.None, FrameworkPropertyMetadataOptions.AffectsRender));

		private Point? _sourcePoint;
		private Point? _sinkPoint;

		public Connection(Connector source, Connector sink)
		{
			Source = source;
			Sink = sink;
			source.Connections.Add(this);
			sink.Connections.Add(this);
			Loaded += (s, e) =>
			{
				if (!Source.Connections.Contains(this)) Source.Connections.Add(this);
				if (!Sink.Connections.Contains(this)) Sink.Connections.Add(this);
				UpdatePathGeometry();
			};
			Unloaded += (s, e) =>
			{
				Source.Connections.Remove(this);
				Sink.Connections.Remove(this);
			};
		}

		public Connector Source { get; private set; }

		public Connector Sink { get; private set; }

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		/// <summary>
		/// Set while the connection belongs to the selected item; it is then drawn highlighted.
		/// </summary>
		public bool IsActivate
		{
			get { return (bool)GetValue(IsActivateProperty); }
			set { SetValue(IsActivateProperty, value); }
		}

		public ArrowSymbol SourceArrowSymbol
		{
			get { return (ArrowSymbol)GetValue(SourceArrowSymbolProperty); }
			set { SetValue(SourceArrowSymbolProperty, value); }
		}

		public ArrowSymbol SinkArrowSymbol
		{
			get { return (ArrowSymbol)GetValue(SinkArrowSymbolProperty); }
			set { SetValue(SinkArrowSymbolProperty, value); }
		}

		/// <summary>
		/// Takes the current connector positions in the canvas and redraws the line.
		/// </summary>
		public void UpdatePathGeometry()
		{
			var canvas = VisualTreeHelper.GetParent(this) as Visual;
			var sourcePoint = Source.GetPosition(canvas);
			var sinkPoint = Sink.GetPosition(canvas);
			if (sourcePoint == _sourcePoint && sinkPoint == _sinkPoint)
			{
				return;
			}
			_sourcePoint = sourcePoint;
			_sinkPoint = sinkPoint;
			InvalidateVisual();
		}

		/// <summary>
		/// A click selects the connection alone, or toggles it with Ctrl or Shift.
		/// </summary>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);
			var canvas = VisualTreeHelper.GetParent(this) as ExtendedCanvas;
			if (canvas == null)
			{
				return;
			}
			canvas.SelectOnClick(this);
			Focus();
			e.Handled = true;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
			if (_sourcePoint == null || _sinkPoint == null)
			{
				return;
			}
			var brush = IsSelected ? Brushes.Orange : IsActivate ? Brushes.RoyalBlue : Foreground ?? Brushes.Gray;
			var pen = new Pen(brush, IsSelected || IsActivate ? 2 : 1);
			var start = _sourcePoint.Value;
			var end = _sinkPoint.Value;
			// A wide transparent stroke under the line makes it easy to hit with the mouse.
			drawingContext.DrawLine(new Pen(Brushes.Transparent, 7), start, end);
			drawingContext.DrawLine(pen, start, end);
			drawArrow(drawingContext, brush, end, start, SourceArrowSymbol);
			drawArrow(drawingContext, brush, start, end, SinkArrowSymbol);
		}

		/// <summary>
		/// Draws the arrow head at tip, pointing away from from.
		/// </summary>
		private static void drawArrow(DrawingContext drawingContext, Brush brush, Point from, Point tip, ArrowSymbol symbol)
		{
			var direction = tip - from;
			if (symbol != ArrowSymbol.Arrow || direction.Length == 0)
			{
				return;
			}
			direction.Normalize();
			var normal = new Vector(-direction.Y, direction.X);
			var figure = new PathFigure { StartPoint = tip, IsClosed = true, IsFilled = true };
			figure.Segments.Add(new LineSegment(tip - direction * ARROW_LENGTH + normal * ARROW_LENGTH / 2, false));
			figure.Segments.Add(new LineSegment(tip - direction * ARROW_LENGTH - normal * ARROW_LENGTH / 2, false));
			var geometry = new PathGeometry();
			geometry.Figures.Add(figure);
			drawingContext.DrawGeometry(brush, null, geometry);
		}
	}
}
