namespace AbstractTaskTreeControl
{
	using System.Windows.Controls;

	/// <summary>
	/// Selection and expansion of a TreeView by its data items, reaching items whose containers
	/// exist only once their parents are expanded.
	/// </summary>
	public static class TreeViewHelper
	{
		/// <summary>
		/// Sets IsSelected of the container of item to isSelected, expanding its parents. A null
		/// item clears the current selection. An item the job tree has no row for (what the
		/// configuration steps past the tools select: settings, channels, messages...) becomes
		/// the tree control's CurrentItem, which shows its property view, once no row stays
		/// selected.
		/// </summary>
		public static bool SelectItem(TreeView tree, object item, bool isSelected)
		{
			if (tree == null)
			{
				return false;
			}
			if (item == null)
			{
				var selected = findContainer(tree, tree.SelectedItem);
				if (selected != null)
				{
					selected.IsSelected = false;
				}
				return selected != null;
			}
			var container = findContainer(tree, item);
			if (container == null)
			{
				var control = tree.TemplatedParent as AbstractTaskTreeControl;
				if (control != null && isSelected)
				{
					SelectItem(tree, null, false);
					control.CurrentItem = item;
				}
				return false;
			}
			container.IsSelected = isSelected;
			if (isSelected)
			{
				container.BringIntoView();
			}
			return true;
		}

		/// <summary>
		/// Expands every item of the tree.
		/// </summary>
		public static void ExpandAll(ItemsControl parent)
		{
			if (parent == null)
			{
				return;
			}
			foreach (var child in parent.Items)
			{
				var container = parent.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;
				if (container == null)
				{
					continue;
				}
				container.IsExpanded = true;
				container.UpdateLayout();
				ExpandAll(container);
			}
		}

		/// <summary>
		/// Depth-first search for the container of item; parents opened on the way are closed
		/// again when the item is not below them.
		/// </summary>
		private static TreeViewItem findContainer(ItemsControl parent, object item)
		{
			if (item == null)
			{
				return null;
			}
			foreach (var child in parent.Items)
			{
				var container = parent.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;
				if (container == null)
				{
					continue;
				}
				if (Equals(child, item))
				{
					return container;
				}
				if (container.Items.Count == 0)
				{
					continue;
				}
				var wasExpanded = container.IsExpanded;
				container.IsExpanded = true;
				container.UpdateLayout();
				var found = findContainer(container, item);
				if (found != null)
				{
					return found;
				}
				container.IsExpanded = wasExpanded;
			}
			return null;
		}
	}
}
