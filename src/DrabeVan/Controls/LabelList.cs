/*
 * Shows result elements in a template ListBox and keeps its selection matched with CurrentTreeItem
 * in both directions. Choosing an element publishes its Tool, and an incoming tree item selects
 * the first element with the same tool or clears the selection. While
 * AdjustabilityConverter.Current.Mode is on, Delete removes the selected element from the bound
 * collection and notifies ResultAnalysis. In the same mode, dragging starts a move of either the
 * element under the pointer or, from the inner border, the whole DataContext. Each of these needs
 * OnApplyTemplate to have found the list box.
 */
namespace DrabeVan.Controls
{
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

	using Common.Helpers.Converters;
	using Common.Interfaces.DomainObjects;

	public class LabelList : SolverelControl
	{
		/// <summary>
		/// Drag-and-drop format names: the first is used for a single dragged element, the second
		/// for the whole DataContext.
		/// </summary>
		private const string DataType = "ResultElement";
		private const string LabelType = "Label";
		private ListBox _listBox;

		public LabelList()
		{
			Style = System.Windows.Application.Current.Resources["LabelListStyle"] as System.Windows.Style;

			this.PreviewMouseMove += new MouseEventHandler(this.MousLeftButtonMove);
			this.KeyDown += this.OnKeyDown;
		}


		public object CurrentTreeItem
		{
			get
			{
				return this.GetValue(CurrentTreeItemProperty);
			}

			set
			{
				this.SetValue(CurrentTreeItemProperty, value);
			}
		}

		public IResultAnalysisType ResultAnalysis
		{
			get
			{
				return (IResultAnalysisType)this.GetValue(ResultAnalysisProperty);
			}

			set
			{
				this.SetValue(ResultAnalysisProperty, value);
			}
		}

		public static readonly DependencyProperty ResultAnalysisProperty = DependencyProperty.Register("ResultAnalysis", typeof(IResultAnalysisType), typeof(LabelList), new UIPropertyMetadata());
		
		public static readonly DependencyProperty CurrentTreeItemProperty = DependencyProperty.Register("CurrentTreeItem", typeof(object), typeof(LabelList), new UIPropertyMetadata(OnCurrentTreeItemChanged));

		/// <summary>
		/// Acts only when the list is loaded and non-empty and the new value is an
		/// IImageProcessingToolTreeItemType that is not itself an IImageProcessingToolType. The
		/// match compares each element's Tool with the tree item's ImageProcessingTool.
		/// </summary>
		private static void OnCurrentTreeItemChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var labelList = d as LabelList;

			if (e.NewValue != null && labelList._listBox != null && labelList._listBox.Items.Count != 0 && !(e.NewValue is IImageProcessingToolType)
				&& e.NewValue is IImageProcessingToolTreeItemType)
			{
				// Expects ItemsSource to be an ObservableCollection<IResultElementType>, the same
				// type OnKeyDown removes from.
				var combinedAnalysis = labelList._listBox.ItemsSource as System.Collections.ObjectModel.ObservableCollection<IResultElementType>;
				var selectedTool = (e.NewValue as IImageProcessingToolTreeItemType).ImageProcessingTool;

				if (combinedAnalysis.Any(s => s.Tool == selectedTool))
				{
					labelList._listBox.SelectedItem = combinedAnalysis.First(s => s.Tool == selectedTool);
				}
				else
				{
					labelList._listBox.SelectedItem = null;
				}
			}
		}

		/// <summary>
		/// Removal goes through the source collection rather than the ListBox items, so the bound
		/// data shrinks and the list follows. Handled is set only when the event came from this
		/// control, so a call from DeleteFullNode with another sender leaves it unhandled.
		/// </summary>
		private void OnKeyDown(object sender, KeyEventArgs keyEventArgs)
		{
			if (keyEventArgs.Key == Key.Delete && this._listBox.SelectedItem != null && AdjustabilityConverter.Current.Mode)
			{
				var data = this._listBox.ItemsSource as System.Collections.ObjectModel.ObservableCollection<IResultElementType>;
				if (data != null)
				{
					data.Remove(this._listBox.SelectedItem as IResultElementType);
				}

				if (sender is LabelList)
				{
					keyEventArgs.Handled = true;
				}

                this.ResultAnalysis.NotifyObjectChanged();
			}
		}

		/// <summary>
		/// Empties the list by selecting the first item and running the Delete path on it until no
		/// items remain. It needs keyEventArgs to carry Key.Delete and Mode to be on; otherwise
		/// nothing is removed and the count never drops.
		/// </summary>
		public void DeleteFullNode(object sender, KeyEventArgs keyEventArgs)
		{
			while (this._listBox.Items.Count != 0)
			{
				this._listBox.SelectedItem = this._listBox.Items[0];
				this.OnKeyDown(sender, keyEventArgs);
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

            this._listBox = (ListBox)this.GetTemplateChild("listBox");
			if (this._listBox != null)
			{
				this._listBox.SelectionChanged += this.ListBoxOnSelectionChanged;
			}

			var border = (Border)this.GetTemplateChild("innerBorder");
			if (border != null)
			{
				border.MouseMove += this.InnerBorderOnMouseMove;
			}
		}

		/// <summary>
		/// With the left button held over the inner border in adjustable mode, the whole
		/// DataContext is dragged under the Label format.
		/// </summary>
		private void InnerBorderOnMouseMove(object sender, MouseEventArgs mouseEventArgs)
		{
			if (!AdjustabilityConverter.Current.Mode)
			{
				return;
			}

			if (mouseEventArgs.LeftButton != MouseButtonState.Pressed)
			{
				return;
			}

			var data = new DataObject(LabelType, this.DataContext);
            DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
		}

		/// <summary>
		/// A cleared selection leaves CurrentTreeItem as it was; setting it runs
		/// OnCurrentTreeItemChanged, which looks up the matching element again.
		/// </summary>
		private void ListBoxOnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
		{
			if (this._listBox.SelectedItem != null)
			{
				this.CurrentTreeItem = (this._listBox.SelectedItem as IResultElementType).Tool;
			}
		}

		/// <summary>
		/// Starts a drag of the single element under the pointer, using the ResultElement format.
		/// </summary>
		private void MousLeftButtonMove(object sender, MouseEventArgs e)
		{
			if (this._listBox.SelectedItem == null || !AdjustabilityConverter.Current.Mode)
			{
				return;
			}

			if (e.LeftButton != MouseButtonState.Pressed)
			{
				return;
			}

			// Dont allow drag and drop when button clicked or scroll bar
			var parent = ((DependencyObject)e.OriginalSource).GetParent<ListBoxItem>();
			if (parent == null)
			{
				return;
			}

			var item = GetObjectDataFromPoint(this._listBox, e.GetPosition(this._listBox));

			if (item != null)
			{
				var data = new DataObject(DataType, item);
				DragDrop.DoDragDrop(this._listBox, data, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// Walks up the visual tree from the hit element until ItemContainerGenerator maps an
		/// element to its item; for example, a TextBlock inside a ListBoxItem yields that item's
		/// data. Reaching the list box itself or the top of the tree gives null.
		/// </summary>
		private static object GetObjectDataFromPoint(ListBox source, Point point)
		{
			var element = source.InputHitTest(point) as UIElement;

			if (element != null)
			{
				object data = DependencyProperty.UnsetValue;

				while (data == DependencyProperty.UnsetValue)
				{
					if (element != null)
					{
						data = source.ItemContainerGenerator.ItemFromContainer(element);

						if (data == DependencyProperty.UnsetValue)
						{
							element = VisualTreeHelper.GetParent(element) as UIElement;
						}

						if (element == null || element == source)
						{
							return null;
						}
					}
				}

				if (data != DependencyProperty.UnsetValue)
				{
					return data;
				}
			}

			return null;
		}
	}
}
