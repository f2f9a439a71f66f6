/*
 * Abstract base for canvases that hold selectable items and connections. It keeps a list of
 * selected ISelectable items, and SelectOnClick keeps their IsSelected flags in step with that
 * list. Derived canvases supply adding and removing connections and setting the selected item;
 * CurrentTask, BoundingWidth and SelectedItem are dependency properties for bindings.
 */
namespace IVS_UI.Controls.OperatingModeControl.Helpers
{
	using System.Collections.Generic;
	using System.Linq;
    using System.Windows;
	using System.Windows.Input;

	using Common.Interfaces.DomainObjects;

    using DrabeVan.Controls;
	using DrabeVan.Controls.OperatingModeControl.Helpers;

	public abstract class ExtendedCanvas : SolverelCanvasControl
	{
		/// <summary>
		/// Public backing list; read directly, it is null until SelectedItems is first read or set.
		/// </summary>
		public List<ISelectable> _selectedItems;

        public double BoundingWidth
        {
            get
            {
                return (double)this.GetValue(BoundingWidthProperty);
            }

            set
            {
                this.SetValue(BoundingWidthProperty, value);
            }
        }

		public ITaskType CurrentTask
		{
			get
			{
				return (ITaskType)this.GetValue(CurrentTaskProperty);
			}

			set
			{
				this.SetValue(CurrentTaskProperty, value);
			}
		}

		public object SelectedItem
		{
			get
			{
				return this.GetValue(SelectedItemProperty);
			}

			set
			{
				this.SetValue(SelectedItemProperty, value);
			}
		}

		public static readonly DependencyProperty SelectedItemProperty =
			DependencyProperty.Register("SelectedItem", typeof(object), typeof(ExtendedCanvas), new UIPropertyMetadata(null));

		public static readonly DependencyProperty CurrentTaskProperty =
			DependencyProperty.Register("CurrentTask", typeof(ITaskType), typeof(ExtendedCanvas), new UIPropertyMetadata(null));

        public static readonly DependencyProperty BoundingWidthProperty =
			DependencyProperty.Register("BoundingWidth", typeof(double), typeof(ExtendedCanvas), new UIPropertyMetadata(null));

		/// <summary>
		/// Created on first read, so the getter never returns null. Within this class, only the
		/// setter updates SelectedItem, to the first item of the new list or null for an empty one;
		/// SelectOnClick changes the list without touching SelectedItem.
		/// </summary>
		public List<ISelectable> SelectedItems
		{
			get
			{
				if (this._selectedItems == null)
				{
					this._selectedItems = new List<ISelectable>();
				}

				return this._selectedItems;
			}

			set
			{
				this._selectedItems = value;
				SelectedItem = this._selectedItems.FirstOrDefault();
			}
		}

		/// <summary>
		/// A click with Ctrl or Shift toggles the item in the selection; a plain click on an
		/// unselected item makes it the only selected one.
		/// </summary>
		public void SelectOnClick(ISelectable clicked)
		{
			// A plain click on an item that is already selected leaves the whole selection
			// unchanged.
			if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
			{
				clicked.IsSelected = !clicked.IsSelected;
				if (clicked.IsSelected)
					SelectedItems.Add(clicked);
				else
					SelectedItems.Remove(clicked);
			}
			else if (!clicked.IsSelected)
			{
				// Clears the IsSelected flag on every previously selected item before emptying the
				// list, so no item stays flagged without being listed.
				foreach (var item in SelectedItems)
				{
					item.IsSelected = false;
				}
				SelectedItems.Clear();
				clicked.IsSelected = true;
				SelectedItems.Add(clicked);
			}
		}

		public abstract void AddConnection(Connection connection, bool isExisting = false);

		public abstract void SetSelectedItem(ICanvasItem designerItem);

		public abstract void RemoveConnection(Connection connection);
	}
}
