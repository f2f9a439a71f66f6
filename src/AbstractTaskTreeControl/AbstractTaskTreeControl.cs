/*
 * A WPF templated control that shows a task's tree of acquisition-recipe items and
 * image-processing-tool items. It keeps the tree selection, the CurrentItem dependency property
 * and the properties view in step with each other. Selecting in the tree sets CurrentItem, whose
 * change callback rebuilds the properties view, updates SelectedIarTreeItem and pushes the
 * selection back through SetSelectedItem, which returns early when the tree already shows that
 * item. OnApplyTemplate must run to obtain the "JobTree" tree, and OnLoaded creates the selection
 * and removal commands. The itemToProcess field is scratch state shared by the ParamId searches
 * and is reset after each one.
 */
namespace AbstractTaskTreeControl
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using BaseInterfaces;
	using Common;
	using Common.Delegates;
	using Common.Helpers;
	using Common.Interfaces;
	using Common.Interfaces.AbstractTreeControl;
	using Common.Interfaces.DomainObjects;
	using Common.Interfaces.Job.Base;
	using GalaSoft.MvvmLight.CommandWpf;
	using MatrixMasterPlugin.Controls.AbstractTaskTreeControl;
	using DrabeVan.Controls;
	using DrabeVan.Controls.AbstractTaskTreeControl;
	using UIController.Helpers;

	/// <summary>
	/// Serves as the tree control, as a container that hands out a properties view, and as a tree
	/// helper; the default style keyed on this type supplies the template holding the tree.
	/// </summary>
	public class AbstractTaskTreeControl : SolverelControl, IAbstractTaskTreeControl, IPropertiesViewContainer, IAbstractTaskTreeHelper
	{
		/// <summary>
		/// Raised by the PropertiesView setter only when a different, non-null view is assigned, so
		/// clearing the view to null raises nothing.
		/// </summary>
		public event EventHandler PropertiesViewChanged;
    
		/// <summary>
		/// Raised during a drop before the model is changed, carrying the dragged and target
		/// RefKeys, so listeners see the move while the old structure still stands.
		/// </summary>
		public event EventHandler DragDropTool;
    
		/// <summary>
		/// Optional factory for a domain-specific properties view, called with CurrentItem and
		/// three nulls; when it is absent or returns null, GetAttPropertyView falls back to a
		/// generic view.
		/// </summary>
		public event GetDomainObjectPropertyViewDelegate GetDomainObjectPropertyView;
    
		/// <summary>
		/// Plain wrapper over RootItemProperty with no change callback; nothing else in this
		/// control reads it.
		/// </summary>
		public object RootItem
		{
			get
			{
				return this.GetValue(RootItemProperty);
			}

			set
			{
				this.SetValue(RootItemProperty, value);
			}
		}

		/// <summary>
		/// RefreshJobCommand is never assigned by this control; the other three command properties
		/// are filled in OnLoaded.
		/// </summary>
		public static readonly DependencyProperty RefreshJobCommandProperty = DependencyProperty.Register("RefreshJobCommand", typeof(ICommand), typeof(AbstractTaskTreeControl), new UIPropertyMetadata(null));
		public static readonly DependencyProperty RemoveItemCommandProperty = DependencyProperty.Register("RemoveItemCommand", typeof(ICommand), typeof(AbstractTaskTreeControl), new UIPropertyMetadata(null));
		public static readonly DependencyProperty SetSelectedItemCommandProperty = DependencyProperty.Register("SetSelectedItemCommand", typeof(ICommand), typeof(AbstractTaskTreeControl), new UIPropertyMetadata(null));
		public static readonly DependencyProperty SetSelectedItemByKeyCommandProperty = DependencyProperty.Register("SetSelectedItemByKeyCommand", typeof(ICommand), typeof(AbstractTaskTreeControl), new UIPropertyMetadata(null));
		/// <summary>
		/// Every change of CurrentItem, from the tree or from a binding, runs
		/// OnCurrentItemSelected.
		/// </summary>
		public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register("CurrentItem", typeof(object), typeof(AbstractTaskTreeControl), new UIPropertyMetadata(OnCurrentItemSelected));
		/// <summary>
		/// A new Root re-maps SelectedIarTreeItem onto the matching recipe item of the new task
		/// tree.
		/// </summary>
		public static readonly DependencyProperty RootProperty = DependencyProperty.Register("Root", typeof(ITaskType), typeof(AbstractTaskTreeControl), new UIPropertyMetadata(OnRootChanged));
		public static readonly DependencyProperty SelectedIarTreeItemProperty = DependencyProperty.Register("SelectedIarTreeItem", typeof(IIarTreeItemType), typeof(AbstractTaskTreeControl), new UIPropertyMetadata(null));
		/// <summary>
		/// Toggling GenericMode rebuilds the properties view, bypassing or re-enabling the domain
		/// factory.
		/// </summary>
		public static readonly DependencyProperty GenericModeProperty = DependencyProperty.Register("GenericMode", typeof(bool), typeof(AbstractTaskTreeControl), new UIPropertyMetadata(OnGenericModeChanged));
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(AbstractTaskTreeControl), new UIPropertyMetadata(false));
		public static readonly DependencyProperty SelectedPropertyViewItemProperty = DependencyProperty.Register("SelectedPropertyViewItem", typeof(object), typeof(AbstractTaskTreeControl), new UIPropertyMetadata(null));
		/// <summary>
		/// Each new step number is forwarded to ConvertersHelper and also chooses the fallback
		/// selection in SetSelectedItem.
		/// </summary>
		public static readonly DependencyProperty SelectedStepNumberProperty = DependencyProperty.Register("SelectedStepNumber", typeof(int), typeof(AbstractTaskTreeControl), new UIPropertyMetadata(OnStepNumberChanged));
		public static readonly DependencyProperty RootItemProperty = DependencyProperty.Register("RootItem", typeof(object), typeof(AbstractTaskTreeControl), new PropertyMetadata(null));

		private IPropertiesViewBase propertiesView;
		/// <summary>
		/// Pointer position at left-button press, measured against the root element, used as the
		/// origin for the drag threshold.
		/// </summary>
		private Point startPoint;
		/// <summary>
		/// The "JobTree" template part; it stays null in design mode or before the template is
		/// applied, and SetSelectedItem then returns at once.
		/// </summary>
		private TreeView tree;
		/// <summary>
		/// Result of the most recent search by ParamId; when several nodes match, the last one
		/// visited wins.
		/// </summary>
		private IImageProcessingToolTreeItemType itemToProcess;

		static AbstractTaskTreeControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(AbstractTaskTreeControl), new FrameworkPropertyMetadata(typeof(AbstractTaskTreeControl)));
		}

		public AbstractTaskTreeControl()
		{
			// The control itself takes no keyboard focus; the tree and its items inside the
			// template do.
			this.Focusable = false;
			this.Loaded += this.OnLoaded;
		}

		public bool GenericMode
		{
			get
			{
				return (bool)this.GetValue(GenericModeProperty);
			}

			set
			{
				this.SetValue(GenericModeProperty, value);
			}
		}

		public int SelectedStepNumber
		{
			get
			{
				return (int)this.GetValue(SelectedStepNumberProperty);
			}

			set
			{
				this.SetValue(SelectedStepNumberProperty, value);
			}
		}

		public ICommand RefreshJobCommand
		{
			get
			{
				return (ICommand)this.GetValue(RefreshJobCommandProperty);
			}

			set
			{
				this.SetValue(RefreshJobCommandProperty, value);
			}
		}

		public ICommand RemoveItemCommand
		{
			get
			{
				return (ICommand)this.GetValue(RemoveItemCommandProperty);
			}

			set
			{
				this.SetValue(RemoveItemCommandProperty, value);
			}
		}

		public ICommand SetSelectedItemCommand
		{
			get
			{
				return (ICommand)this.GetValue(SetSelectedItemCommandProperty);
			}

			set
			{
				this.SetValue(SetSelectedItemCommandProperty, value);
			}
		}

		public ITaskType Root
		{
			get
			{
				return (ITaskType)this.GetValue(RootProperty);
			}

			set
			{
				this.SetValue(RootProperty, value);
			}
		}

		public object CurrentItem
		{
			get
			{
				return this.GetValue(CurrentItemProperty);
			}

			set
			{
				this.SetValue(CurrentItemProperty, value);
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return (bool)this.GetValue(IsReadOnlyProperty);
			}

			set
			{
				this.SetValue(IsReadOnlyProperty, value);
			}
		}

		public IIarTreeItemType SelectedIarTreeItem
		{
			get
			{
				return (IIarTreeItemType)this.GetValue(SelectedIarTreeItemProperty);
			}

			set
			{
				this.SetValue(SelectedIarTreeItemProperty, value);
			}
		}

		public object SelectedPropertyViewItem
		{
			get
			{
				return this.GetValue(SelectedPropertyViewItemProperty);
			}

			set
			{
				this.SetValue(SelectedPropertyViewItemProperty, value);
			}
		}

		public ICommand SetSelectedItemByKeyCommand
		{
			get
			{
				return (ICommand)this.GetValue(SetSelectedItemByKeyCommandProperty);
			}

			set
			{
				this.SetValue(SetSelectedItemByKeyCommandProperty, value);
			}
		}

		public IPropertiesViewBase PropertiesView
		{
			get
			{
				return this.propertiesView;
			}

			set
			{
				// Assigning the same reference again is ignored, so PropertiesViewChanged fires
				// only on a real change.
				if (this.propertiesView == value)
				{
					return;
				}

				this.propertiesView = value;

				if (value != null && this.PropertiesViewChanged != null)
				{
					this.PropertiesViewChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Rebuilds the properties view whenever GenericMode flips.
		/// </summary>
		private static void OnGenericModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AbstractTaskTreeControl control = d as AbstractTaskTreeControl;
			control.GetAttPropertyView();
		}

		/// <summary>
		/// Chooses the view in order: the domain factory (only outside GenericMode), then by item
		/// type. For example, with GenericMode on and a tool item selected, the factory is skipped
		/// and a generic view bound to its ImageProcessingTool is built.
		/// </summary>
		private void GetAttPropertyView()
		{
			IPropertiesViewBase newProperty = null;
			if (this.GetDomainObjectPropertyView != null && !this.GenericMode)
			{
				newProperty = this.GetDomainObjectPropertyView(this.CurrentItem, null, null, null);
			}

			if (newProperty == null)
			{
				// A list selection gets no view; because the setter raises no event for null,
				// containers keep showing whatever they last received.
				if (this.CurrentItem is IList)
				{
					newProperty = null;
				}
				else if (this.CurrentItem is IImageProcessingToolTreeItemType)
				{
					newProperty = new GenericPropertiesViewControl
					                 {
						                 DataContext =
							                 (this.CurrentItem as IImageProcessingToolTreeItemType).ImageProcessingTool
					                 };
				}
				else if (this.CurrentItem is IIarTreeItemType)
				{
					newProperty = new GenericPropertiesViewControl
					                 {
						                 DataContext =
							                 (this.CurrentItem as IIarTreeItemType).ImageAcquisitionRecipe
					                 };
				}
				else
				{
					// Fallback for any other object: the generic view binds to the selected item
					// itself.
					newProperty = new DrabeVan.Controls.AbstractTaskTreeControl.GenericPropertiesViewControl() { DataContext = this.CurrentItem };
				}
			}

			this.PropertiesView = newProperty;
		}

		/// <summary>
		/// Finds the tool item whose ParamId matches, removes it through Root, then moves
		/// CurrentItem to the first child of the selected recipe item, or to that recipe item when
		/// it has no children. For example, paramId 7 nested under top-level tool 3: tool 3 does
		/// not match, so its children are searched recursively and the nested item is found.
		/// </summary>
		public void RemoveItem(int paramId)
		{
			ObservableCollection<IImageProcessingToolTreeItemType> items = new ObservableCollection<IImageProcessingToolTreeItemType>(this.Root.Att.AbstractTaskTree.ImageProcessingToolTreeItems); 
			foreach (IImageProcessingToolTreeItemType toolTreeItemType in items)
			{
				if (toolTreeItemType.ImageProcessingTool.ParamId == paramId)
				{
					this.itemToProcess = toolTreeItemType;
				}
				else
				{
					this.GetTreeItemByKey(toolTreeItemType.ChildItems, paramId);
				}
			}

			// Removal happens only when the search found something.
			if (this.itemToProcess != null)
			{
				if (this.itemToProcess != null && this.itemToProcess.ImageProcessingTool.ParamId == paramId)
				{
					this.Root.RemoveImageProcessingTool(this.itemToProcess, true);
				}
			}

			// After removal the selection falls back inside the selected recipe item, which must
			// be set at this point.
			if (this.SelectedIarTreeItem.ChildItems.Any())
			{
				this.CurrentItem = this.SelectedIarTreeItem.ChildItems.First();
			}
			else
			{
				this.CurrentItem = this.SelectedIarTreeItem;
			}

			// Cleared so that the next search does not see this result.
			this.itemToProcess = null;
		}

		/// <summary>
		/// Depth-first search that treats every child as a tool item and writes the match to
		/// itemToProcess. It descends only into non-matching nodes, so the children of a match are
		/// not searched.
		/// </summary>
		private void GetTreeItemByKey(IEnumerable<IAbstractTreeItem> imageProcessingToolTreeItems, int paramId)
		{
			foreach (IAbstractTreeItem toolTreeItemType in imageProcessingToolTreeItems)
			{
				if ((toolTreeItemType as IImageProcessingToolTreeItemType).ImageProcessingTool.ParamId == paramId)
				{
					this.itemToProcess = toolTreeItemType as IImageProcessingToolTreeItemType;
				}
				else
				{
					this.GetTreeItemByKey(toolTreeItemType.ChildItems, paramId);
				}
			}
		}

		/// <summary>
		/// Runs the same ParamId search as RemoveItem and selects the result in the tree; it does
		/// nothing while Root is null.
		/// </summary>
		public void SetSelectedIpt(int id)
		{
			if (this.Root != null)
			{
				foreach (IImageProcessingToolTreeItemType iptTreeItem in this.Root.Att.AbstractTaskTree.ImageProcessingToolTreeItems)
				{
					if (iptTreeItem.ImageProcessingTool.ParamId == id)
					{
						this.itemToProcess = iptTreeItem;
					}
					else
					{
						this.GetTreeItemByKey(iptTreeItem.ChildItems, id);
					}
				}

				TreeViewHelper.SelectItem(this.tree, this.itemToProcess, true);
				this.itemToProcess = null;
			}
		}

		private static void OnStepNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Deferred through the dispatcher, so ConvertersHelper receives the new step after the
			// current property change has finished; the lambda captures e for that later run.
			Application.Current.Dispatcher.BeginInvoke(new Action(() => { ConvertersHelper.Current.StepNumber = (int)e.NewValue; }));
		}

		public void SetSelectedItemByKey(object key)
		{
			TreeViewHelper.SelectItem(this.tree, key, true);
		}

		public void ExpandAll()
		{
			TreeViewHelper.ExpandAll(this.tree);
		}

		/// <summary>
		/// Returns when there is no tree or the item is already selected, which also ends the
		/// tree-to-CurrentItem-to-tree loop. Otherwise it tries, in order: a domain object valid
		/// for the current step, any collection, then a target chosen by step number. For example,
		/// at step 3 any argument that is not a step-valid domain object or a collection leads to
		/// Root.OperatingMode.GeneralSettings being selected.
		/// </summary>
		public void SetSelectedItem(object dataTreeItem)
		{
			if (this.tree == null || this.tree.SelectedItem == dataTreeItem)
			{
				return;
			}

			if (dataTreeItem != null && dataTreeItem is IDomainObjectBase)
			{
				// A domain object is selected directly if its StepButtonNumber holds the current
				// step, or in the "Monitor" tag mode. Tag is read only when the step check fails.
				if (((dataTreeItem as IDomainObjectBase).StepButtonNumber != null &&
				        (dataTreeItem as IDomainObjectBase).StepButtonNumber.Contains(this.SelectedStepNumber))
				    ||
				    Convert.ToString(this.Tag) == "Monitor")
				{
					TreeViewHelper.SelectItem(this.tree, dataTreeItem, true);
					return;
				}
			}

			// Collections are selected as given, whatever the step.
			if (dataTreeItem is ICollection)
			{
				TreeViewHelper.SelectItem(this.tree, dataTreeItem, true);
				return;
			}

			// Step numbers outside 1 to 6 leave the selection unchanged.
			switch (this.SelectedStepNumber)
			{
				case 1:
					if (this.Root.Att.AbstractTaskTree.IarTreeItems.Any())
					{
						TreeViewHelper.SelectItem(
							this.tree, this.Root.Att.AbstractTaskTree.IarTreeItems.First(), true);
					}

					break;
				case 2:
					// Step 2 re-selects the current recipe item, but only when the tree holds any
					// recipe items.
					if (this.Root.Att.AbstractTaskTree.IarTreeItems.Any())
					{
						TreeViewHelper.SelectItem(this.tree, this.SelectedIarTreeItem, true);
					}

					break;
				case 3:
					TreeViewHelper.SelectItem(this.tree, this.Root.OperatingMode.GeneralSettings, true);
					break;
				case 4:
					// Step 4 only rebuilds the property view and leaves the tree selection alone.
					// The view is rebuilt only when a delegate is attached.
					if (this.GetDomainObjectPropertyView != null)
					{
						this.PropertiesView = this.GetDomainObjectPropertyView(this.CurrentItem, null, null, null);
					}
					break;
				// Steps 5 and 6 pass null to the helper; step 6 does so only when Root has
				// outputs.
				case 5:
					TreeViewHelper.SelectItem(this.tree, null, true);
					break;
				case 6:
					if (this.Root.OutputsCollection.Any())
					{
						TreeViewHelper.SelectItem(this.tree, null, true);
					}

					break;
			}
		}

		/// <summary>
		/// Skips wiring in the designer, so tree stays null there. At run time the template must
		/// supply a TreeView named "JobTree", because handlers are attached to it straight away.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (DesignerProperties.GetIsInDesignMode(this))
			{
				return;
			}

			this.tree = this.GetTemplateChild("JobTree") as TreeView;
			this.tree.Loaded += this._tree_Loaded;
			this.tree.SelectedItemChanged += this.TreeSelectedItemChanged;
			this.tree.PreviewMouseMove += this.TreeMouseMove;
			this.tree.PreviewMouseLeftButtonDown += this.TreePreviewMouseLeftButtonDown;
			this.tree.DragEnter += this.DropTreeDragEnter;
			this.tree.Drop += this.DropTreeDrop;

			// Template bindings inside the tree resolve against this control's properties.
			this.tree.DataContext = this;
		}

		/// <summary>
		/// CurrentItem may have been set before the tree existed, so the selection is synchronised
		/// once the tree has loaded.
		/// </summary>
		private void _tree_Loaded(object sender, RoutedEventArgs e)
		{
			this.SetSelectedItem(this.CurrentItem);
		}

		private void DropTreeDragEnter(object sender, DragEventArgs e)
		{
			// Shows no drop effect while read-only or when the dragged data lacks the
			// IAbstractTreeItem format.
			if (!e.Data.GetDataPresent(typeof(IAbstractTreeItem)) || this.IsReadOnly)
			{
				e.Effects = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Walks visual parents until an element of type T is found. It returns null at the root,
		/// and also when GetParent throws, for example for an element that is not a Visual.
		/// </summary>
		private static T FindAnchestor<T>(DependencyObject current)
			where T : DependencyObject
		{
			do
			{
				if (current is T)
				{
					return (T)current;
				}

				try
				{
					current = VisualTreeHelper.GetParent(current);
				}
				catch
				{
					current = null;
				}
			}
			while (current != null);

			return null;
		}

		/// <summary>
		/// Moves the dragged tool under the tree item beneath the pointer. It refuses a missing
		/// target or item, a drop onto itself (same RefKey), an incompatible target, and a target
		/// inside the dragged item's own subtree. For example, dragging tool A onto its child B is
		/// refused, because A appears in B's parent chain.
		/// </summary>
		private void DropTreeDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DragDropData)) && !this.IsReadOnly)
			{
				IAbstractTreeItem item = (e.Data.GetData(typeof(DragDropData)) as DragDropData).Item as IAbstractTreeItem;
				TreeViewItem depC = FindAnchestor<TreeViewItem>((DependencyObject)e.OriginalSource);
				if (depC != null)
				{
					IAbstractTreeItem dropTarget = depC.Header as IAbstractTreeItem;

					if ((dropTarget == null) || (item == null) || (dropTarget.RefKey == item.RefKey) ||
						(!dropTarget.CheckIsCompatible(item, false)))
					{
						return;
					}

					IEnumerable<IAbstractTreeItem> parents = this.GetTreeParentsChain(dropTarget);
					if (parents.Any(parent => parent.RefKey == item.RefKey))
					{
						return;
					}

					// Listeners, if any, hear of the move before the model changes.
					if (this.DragDropTool != null)
					{
						this.DragDropTool(this, new DropToolInAttArgs
						                           {
							                           ChildIptKay = item.RefKey,
							                           ParentIptKay = dropTarget.RefKey
						                           });
					}

					// The model changes first; setting CurrentItem afterwards runs
					// OnCurrentItemSelected on the moved item.
					this.Root.Att.MoveImageProcessingTool(item as IImageProcessingToolTreeItemType, dropTarget);
					this.CurrentItem = item;
				}
			}
		}

		/// <summary>
		/// Lazily yields every ancestor of a tool item, depth-first through all of its parents. A
		/// non-tool node is still yielded as a parent, but its own parents are not walked, and an
		/// ancestor reached by two paths appears twice.
		/// </summary>
		private IEnumerable<IAbstractTreeItem> GetTreeParentsChain(IAbstractTreeItem dropTarget)
		{
			if (dropTarget is IImageProcessingToolTreeItemType)
			{
				foreach (var treeItem in dropTarget.ParentItems)
				{
					yield return treeItem;

					foreach (IAbstractTreeItem t in GetTreeParentsChain(treeItem))
					{
						yield return t;
					}
				}
			}
		}

		private void TreePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.startPoint = e.GetPosition(null);
		}

		/// <summary>
		/// A drag starts only while the left button is held and the pointer has moved past the
		/// system drag distance on either axis. If both thresholds were 4, moving 3 right and 5
		/// down would start a drag because Y exceeds its limit.
		/// </summary>
		private void TreeMouseMove(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				Point mousePos = e.GetPosition(null);
				Vector diff = this.startPoint - mousePos;

				if ((Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance) ||
					(Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
				{
					TreeView tree = sender as TreeView;
					TreeViewItem treeViewItem = FindAnchestor<TreeViewItem>((DependencyObject)e.OriginalSource);
					// Recipe items cannot be dragged. What is dragged is the tree's SelectedItem,
					// which the preceding press normally made the item under the pointer.
					if ((tree == null) || (treeViewItem == null) || (treeViewItem.Header is IIarTreeItemType))
					{
						return;
					}

					IAbstractTreeItem item = tree.SelectedItem as IAbstractTreeItem;
					if (item == null)
					{
						return;
					}

					// Wrapped in DragDropData, the format DropTreeDrop reads back; DoDragDrop
					// blocks until the drop completes or is cancelled.
					DataObject data = new DataObject(new DragDropData(item));
					DragDrop.DoDragDrop(treeViewItem, data, DragDropEffects.Move);
				}
			}
		}

		/// <summary>
		/// Rebuilds the properties view, then derives SelectedIarTreeItem from the new item's type,
		/// and finally pushes the item into the tree through SetSelectedItem.
		/// </summary>
		private static void OnCurrentItemSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AbstractTaskTreeControl control = d as AbstractTaskTreeControl;
			if (control != null)
			{
				control.GetAttPropertyView();

				if (e.NewValue is IIarTreeItemType)
				{
					if (control.SelectedIarTreeItem != e.NewValue)
					{
						control.SelectedIarTreeItem = e.NewValue as IIarTreeItemType;
					}

					if (control.tree != null)
					{
						if (control.Root != null)
						{
							// Recipe containers are nested inside the container of
							// AbstractTaskTree, so the lookup goes through two levels. Focus is
							// given only when both containers have been generated.
							TreeViewItem treeViewItem = control.tree.ItemContainerGenerator.ContainerFromItem(
								control.Root.Att.AbstractTaskTree) as TreeViewItem;
							if (treeViewItem != null)
							{
								TreeViewItem item = treeViewItem.ItemContainerGenerator.ContainerFromItem(e.NewValue as IIarTreeItemType) as TreeViewItem;
								if (item != null)
								{
									item.Focus();
								}
							}
						}
					}
				}
				else if (e.NewValue is IImageProcessingToolTreeItemType)
				{
					// A tool item selects the recipe reached by following first parents upward.
					IIarTreeItemType iptParent = control.GetIarParent(e.NewValue as IImageProcessingToolTreeItemType) as IIarTreeItemType;
					if (iptParent != null)
					{
						control.SelectedIarTreeItem = iptParent;
					}
				}
				else if (e.NewValue is IGeneralAttSettingsType)
				{
					// A settings object selects the recipe item that owns that exact instance. A
					// null anywhere in the Root chain is swallowed, leaving SelectedIarTreeItem
					// unchanged.
					try
					{
						IIarTreeItemType iarTreeItemType =
							(from s in control.Root.Att.AbstractTaskTree.IarTreeItems
							 where s.GeneralAttSettings == e.NewValue
							 select s).FirstOrDefault();

						if (iarTreeItemType != null)
						{
							control.SelectedIarTreeItem = iarTreeItemType;
						}
					}
					catch (NullReferenceException)
					{
					}
				}

				// When the change came from the tree, SetSelectedItem finds the item already
				// selected and returns, so the cycle ends here.
				control.SetSelectedItem(e.NewValue);
			}
		}

		private void TreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// The only path from a user click in the tree into CurrentItem.
			this.CurrentItem = e.NewValue;
		}

		/// <summary>
		/// Follows only the first parent at each level until it reaches a recipe item; it returns
		/// null when the chain runs out first.
		/// </summary>
		private IAbstractTreeItem GetIarParent(IAbstractTreeItem currentIpt)
		{
			if (currentIpt != null && currentIpt.ParentItems != null && currentIpt.ParentItems.Count > 0)
			{
				if (!(currentIpt.ParentItems.First() is IIarTreeItemType))
				{
					return this.GetIarParent(currentIpt.ParentItems.First());
				}
				else
				{
					return currentIpt.ParentItems.First();
				}
			}
			else
			{
				return null;
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// The commands are recreated on every Loaded event and replace any values previously
			// bound to these properties.
			this.SetSelectedItemByKeyCommand = new RelayCommand<object>(key => this.SetSelectedItemByKey(key));

			this.SetSelectedItemCommand = new RelayCommand<object>(obj => this.SetSelectedItem(obj));
			this.RemoveItemCommand = new RelayCommand<int>(id => this.RemoveItem(id));

			// Makes this control the focused element in the main window's focus scope.
			FocusManager.SetFocusedElement(Application.Current.MainWindow, this);
		}

		/// <summary>
		/// Acts only when the new root has a non-empty recipe list and a recipe was already
		/// selected. It then replaces SelectedIarTreeItem with the new root's item of the same
		/// recipe ParamId, so the selection refers to the new tree's object. When no match exists,
		/// the old selection is left as is.
		/// </summary>
		private static void OnRootChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AbstractTaskTreeControl control = (AbstractTaskTreeControl)d;
			if (e.NewValue is ITaskType && (e.NewValue as ITaskType).Att.AbstractTaskTree != null
				&& (e.NewValue as ITaskType).Att.AbstractTaskTree.IarTreeItems != null
				&& (e.NewValue as ITaskType).Att.AbstractTaskTree.IarTreeItems.Count > 0)
			{
				IIarTreeItemType iarTreeItem = null;
				if (control.SelectedIarTreeItem != null)
				{
					iarTreeItem =
						(e.NewValue as ITaskType).Att.AbstractTaskTree.IarTreeItems.Where(
							s =>
							s.ImageAcquisitionRecipe.ParamId == control.SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId).
							FirstOrDefault();
				}

				if (iarTreeItem != null)
				{
					control.SelectedIarTreeItem =
						(e.NewValue as ITaskType).Att.AbstractTaskTree.IarTreeItems.Any(
							s =>
							s.ImageAcquisitionRecipe.ParamId == control.SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId)
							? (e.NewValue as ITaskType).Att.AbstractTaskTree.IarTreeItems.Where(
								s =>
								s.ImageAcquisitionRecipe.ParamId ==
								control.SelectedIarTreeItem.ImageAcquisitionRecipe.ParamId).First()
							: (e.NewValue as ITaskType).Att.AbstractTaskTree.IarTreeItems.First();
				}
			}
		}

        /// <summary>
        /// The interface's GotFocus event forwards to the inherited UIElement.GotFocus routed
        /// event.
        /// </summary>
        event RoutedEventHandler IAbstractTaskTreeControl.GotFocus
        {
            add { GotFocus += value; }
            remove { GotFocus -= value; }
        }
	}
}
