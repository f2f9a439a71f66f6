namespace IVS_UI.Controls.OperatingModeControl.Helpers
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	/// Box on a canvas for one object of the job model (its DataContext), with a connector on
	/// each side from the template part "ConnectorDecoratorControl". A click selects it in the
	/// parent canvas; Ctrl or Shift toggle it within the selection.
	/// </summary>
	[TemplatePart(Name = "ConnectorDecoratorControl", Type = typeof(ConnectorDecorator))]
	[TemplatePart(Name = "PART_DragThumb", Type = typeof(DragThumb))]
	public class DesignerItem : ContentControl, ISelectable, ICanvasItem, IMovable
	{
		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));

		public static readonly new DependencyProperty IsFocusedProperty =
			DependencyProperty.Register("IsFocused", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));

		public static readonly DependencyProperty IsIconOnTheRightHandProperty =
			DependencyProperty.Register("IsIconOnTheRightHand", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));

		public static readonly DependencyProperty IsDragConnectionOverProperty =
			DependencyProperty.Register("IsDragConnectionOver", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));

		private ConnectorDecorator _connectorDecorator;

		static DesignerItem()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DesignerItem), new FrameworkPropertyMetadata(typeof(DesignerItem)));
		}

		/// <summary>
		/// Raised once the connectors of the template exist.
		/// </summary>
		public event EventHandler TemplateApplied;

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		/// <summary>
		/// The highlighted item of its canvas.
		/// </summary>
		public new bool IsFocused
		{
			get { return (bool)GetValue(IsFocusedProperty); }
			set { SetValue(IsFocusedProperty, value); }
		}

		/// <summary>
		/// Draws the item's icon on its right side.
		/// </summary>
		public bool IsIconOnTheRightHand
		{
			get { return (bool)GetValue(IsIconOnTheRightHandProperty); }
			set { SetValue(IsIconOnTheRightHandProperty, value); }
		}

		/// <summary>
		/// Set while a connection is dragged over the item.
		/// </summary>
		public bool IsDragConnectionOver
		{
			get { return (bool)GetValue(IsDragConnectionOverProperty); }
			set { SetValue(IsDragConnectionOverProperty, value); }
		}

		/// <summary>
		/// Position of the item in its column, counted from 1.
		/// </summary>
		public int Number { get; set; }

		public Connector LeftConnector
		{
			get { return _connectorDecorator != null ? _connectorDecorator.LeftConnector : null; }
		}

		public Connector RightConnector
		{
			get { return _connectorDecorator != null ? _connectorDecorator.RightConnector : null; }
		}

		object ICanvasItem.DataContext
		{
			get { return DataContext; }
		}

		/// <summary>
		/// TemplateApplied is raised when the decorator part is loaded, so its connectors can be
		/// positioned.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_connectorDecorator = GetTemplateChild("ConnectorDecoratorControl") as ConnectorDecorator;
			if (_connectorDecorator == null)
			{
				return;
			}
			if (_connectorDecorator.IsLoaded)
			{
				onTemplateApplied();
			}
			else
			{
				_connectorDecorator.Loaded += (s, e) => onTemplateApplied();
			}
		}

		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseDown(e);
			var canvas = VisualTreeHelper.GetParent(this) as ExtendedCanvas;
			IsFocused = true;
			if (canvas == null)
			{
				return;
			}
			canvas.SetSelectedItem(this);
			canvas.SelectOnClick(this);
		}

		private void onTemplateApplied()
		{
			var handler = TemplateApplied;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
