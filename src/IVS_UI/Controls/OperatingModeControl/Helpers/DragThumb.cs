namespace IVS_UI.Controls.OperatingModeControl.Helpers
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;

	/// <summary>
	/// Thumb in the template of a canvas item; dragging it moves the item, and the other selected
	/// movable items with it, on the canvas. Positions stay at zero or above.
	/// </summary>
	public class DragThumb : Thumb
	{
		public DragThumb()
		{
			DragDelta += onDragDelta;
		}

		private void onDragDelta(object sender, DragDeltaEventArgs e)
		{
			var item = this.GetParent<FrameworkElement>();
			while (item != null && !(item is IMovable && item.Parent is Canvas))
			{
				item = item.GetParent<FrameworkElement>();
			}
			if (item == null)
			{
				return;
			}
			var canvas = item.Parent as ExtendedCanvas;
			var items = canvas != null && item is ISelectable && ((ISelectable)item).IsSelected
				? canvas.SelectedItems.OfType<FrameworkElement>().Where(s => s is IMovable).ToList()
				: new[] { item }.ToList();
			foreach (var movable in items)
			{
				var left = Canvas.GetLeft(movable);
				var top = Canvas.GetTop(movable);
				Canvas.SetLeft(movable, Math.Max(0, (double.IsNaN(left) ? 0 : left) + e.HorizontalChange));
				Canvas.SetTop(movable, Math.Max(0, (double.IsNaN(top) ? 0 : top) + e.VerticalChange));
			}
			e.Handled = true;
		}
	}
}
