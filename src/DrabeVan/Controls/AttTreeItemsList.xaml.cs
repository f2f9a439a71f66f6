 /*
  * Provides a list control that lets the user reorder tree items by dragging them inside a
  * templated ListBox and hands each reorder to a bound command. A drag starts on mouse move over a
  * list item and carries the ListBox's selected item under a private format key. On drop, the item
  * under the cursor is resolved to its data and its index, and both go to MoveAttTreeItemCommand.
  * The control also listens to the current task's image processing tool collection and flips a
  * bool property on each change so bindings can react.
  */
 using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Interfaces.DomainObjects;
using DomainObjects;
using Common.Helpers.Converters;
using System.Windows.Media;

namespace DrabeVan.Controls
{
    public class AttTreeItemsList : SolverelControl
    {
        #region Dependency properties

        /// <summary>
        /// Flipped on every change of the task's image processing tool collection, so its value
        /// means nothing; only the change matters. Starting from false, the first add makes it true
        /// and the next change makes it false again.
        /// </summary>
        public static readonly DependencyProperty NumberOfIptChangedNotifierProperty =
          DependencyProperty.Register("NumberOfIptChangedNotifier", typeof(bool), typeof(AttTreeItemsList),
          new UIPropertyMetadata(false));


        public bool NumberOfIptChangedNotifier
        {
            set { SetValue(NumberOfIptChangedNotifierProperty, value); }
            get { return (bool)GetValue(NumberOfIptChangedNotifierProperty); }
        }

        /// <summary>
        /// Run on drop with a two-element list: the dragged item first, then the target index in
        /// the ListBox.
        /// </summary>
        public static readonly DependencyProperty MoveAttTreeItemCommandProperty =
          DependencyProperty.Register("MoveAttTreeItemCommand", typeof(ICommand), typeof(AttTreeItemsList),
          new UIPropertyMetadata(null));


        public ICommand MoveAttTreeItemCommand
        {
            set { SetValue(MoveAttTreeItemCommandProperty, value); }
            get { return (ICommand)GetValue(MoveAttTreeItemCommandProperty); }
        }

        public static readonly DependencyProperty ItemSourceProperty =
           DependencyProperty.Register("ItemSource", typeof(ObservableCollection<IAttTreeItemType>), typeof(AttTreeItemsList),
           new UIPropertyMetadata(new PropertyChangedCallback(OnItemsSourceChanged)));

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Changing the task moves the collection-change subscription from the old task's tool
        /// collection to the new one.
        /// </summary>
        public static readonly DependencyProperty TaskProperty =
           DependencyProperty.Register("Task", typeof(ITaskType), typeof(AttTreeItemsList),
           new PropertyMetadata(
             new PropertyChangedCallback(OnCurrentTaskChanged)));

        private static void OnCurrentTaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as AttTreeItemsList;
            if (control != null)
            {
                var oldTask = e.OldValue;
                var newTask = e.NewValue;

                // Detaching from the old task first stops a replaced task from still flipping this
                // control's notifier.
                if (oldTask != null)
                {
                    ((oldTask as ITaskType).Att.ImageProcessingTools as INotifyCollectionChanged).CollectionChanged -= new NotifyCollectionChangedEventHandler(control.ImageProcessingTools_CollectionChanged);
                }

                if (newTask != null)
                {
                    ((newTask as ITaskType).Att.ImageProcessingTools as INotifyCollectionChanged).CollectionChanged += new NotifyCollectionChangedEventHandler(control.ImageProcessingTools_CollectionChanged);
                }
            }
        }

        /// <summary>
        /// Ignores what changed and only toggles the notifier, so an add, remove, move or reset all
        /// look the same to listeners.
        /// </summary>
        private void ImageProcessingTools_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NumberOfIptChangedNotifier = !NumberOfIptChangedNotifier;
        }

        public static readonly DependencyProperty CurrentTreeItemProperty =
          DependencyProperty.Register("CurrentTreeItem", typeof(object), typeof(AttTreeItemsList),
          new PropertyMetadata(
            new PropertyChangedCallback(OnCurrentTreeItemChanged)));

        private static void OnCurrentTreeItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public object CurrentTreeItem
        {
            set { SetValue(CurrentTreeItemProperty, value); }
            get { return GetValue(CurrentTreeItemProperty); }
        }

        public ITaskType Task
        {
            set { SetValue(TaskProperty, value); }
            get { return (ITaskType)GetValue(TaskProperty); }
        }

        public ObservableCollection<IAttTreeItemType> ItemSource
        {
            set { SetValue(ItemSourceProperty, value); }
            get { return (ObservableCollection<IAttTreeItemType>)GetValue(ItemSourceProperty); }
        }

        #endregion Dependency properties

        /// <summary>
        /// Format key shared by the drag source and the drop handler, which also makes drops from
        /// other sources be ignored.
        /// </summary>
        private const string ATT_TREE_ITEM_TYPE = "AttTreeItem";

        public AttTreeItemsList()
        {
            // Resolves the style from application resources at construction; the `as` cast leaves
            // Style null when the resource is missing or is not a Style.
            Style = Application.Current.Resources["AttTreeItemsListStyle"] as System.Windows.Style;
            this.KeyDown += OnKeyDown;
            Drop += OnDrop;
            PreviewMouseMove += OnPreviewMouseMove;
        }

        private void OnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {

        }

        /// <summary>
        /// Relies on OnApplyTemplate having already assigned _listBox.
        /// </summary>
        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Dragging is only possible while an item is selected and
            // AdjustabilityConverter.Current.Mode is true.
            if (_listBox.SelectedItem == null || !AdjustabilityConverter.Current.Mode)
                return;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Starts the drag only when the press lies inside a ListBoxItem. The payload is
                // the selected item, not necessarily the item under the cursor.
                var scope = (DependencyObject)e.OriginalSource;
                var listBoxItem = scope.GetParent<ListBoxItem>();

                if (listBoxItem != null)
                {
                    DataObject data = new DataObject(ATT_TREE_ITEM_TYPE, _listBox.SelectedItem);
                    // DoDragDrop blocks until the drop ends, and with only the Move effect
                    // allowed, other effects are refused.
                    DragDrop.DoDragDrop(listBoxItem, data, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Searches the visual tree depth first and returns the first descendant of type T, or the
        /// first whose Name equals childName when a name is given. A T child with a different name
        /// is skipped and its own children are not searched. Returns null when nothing matches.
        /// </summary>
        private static T FindChild<T>(DependencyObject parent, string childName)
          where T : DependencyObject
        {
            // Confirm parent is valid. 
            if (parent == null) return null;
            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                T childType = child as T;
                if (childType == null)
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);

                    // If the child is found, break so we do not overwrite the found child. 
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    // If the child's name is set for search
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }
            return foundChild;
        }

        /// <summary>
        /// Handles only payloads carrying the private format key, so foreign drops do nothing.
        /// </summary>
        private void OnDrop(object sender, DragEventArgs dragEventArgs)
        {
            if (dragEventArgs.Data.GetDataPresent(ATT_TREE_ITEM_TYPE))
            {
                object IptTypeData = GetObjectDataFromPoint(_listBox, dragEventArgs.GetPosition(_listBox));
                object iptViews = dragEventArgs.Data.GetData(ATT_TREE_ITEM_TYPE);
                // Leaves when the dragged object is not in this list's ItemSource or is dropped
                // onto itself, so no command runs for a no-op move.
                if (!ItemSource.Contains(iptViews) || IptTypeData == iptViews)
                    return;
                // When the drop point hit no item, IptTypeData is null and IndexOf gives -1, which
                // is still passed on to the command.
                var targetIptTypeIndex = _listBox.Items.IndexOf(IptTypeData);

                if (MoveAttTreeItemCommand != null)
                    MoveAttTreeItemCommand.Execute(new List<object>() { iptViews, targetIptTypeIndex });
            }
        }

        private ListBox _listBox;

        /// <summary>
        /// _listBox is null until the template is applied, and the mouse and drop handlers read it.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Find named ListBox
            _listBox = (ListBox)GetTemplateChild("listBox");
        }

        /// <summary>
        /// Returns the item container under the point rather than its data item. It otherwise uses
        /// the same climb as GetObjectDataFromPoint.
        /// </summary>
        private static object GetObjectFromPoint(ListBox source, Point point)
        {
            // InputHitTest gives the innermost element under the point, often a text or border
            // inside an item's template, so the loop climbs from there.
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    // Retrieve the next visual from the top of the list
                    if (element != null)
                    {
                        // Try to retrieve the corresponding data object
                        // from the ItemContainerGenerator
                        data = source.ItemContainerGenerator.ItemFromContainer(element);

                        // If this hit is not an item, move the hit test up
                        // to the next level in the visual tree and try again
                        if (data == DependencyProperty.UnsetValue)
                        {
                            element = VisualTreeHelper.GetParent(element) as UIElement;
                        }

                        // Stop searching if we reach the top of the
                        // listbox without finding an item under the cursor 
                        if (element == null || element == source)
                        {
                            return null;
                        }
                    }
                }

                // We found the item under the cursor
                if (data != DependencyProperty.UnsetValue)
                    return element;
            }
            return null;
        }

        /// <summary>
        /// Maps a point in ListBox coordinates to the data item whose container lies under it, or
        /// null when the point is on the ListBox itself, on empty space, or outside any item.
        /// </summary>
        private static object GetObjectDataFromPoint(ListBox source, Point point)
        {
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                // Each pass asks the ItemContainerGenerator whether the current element is an item
                // container. If not, it moves to the visual parent, so a hit on a TextBlock inside
                // a ListBoxItem resolves after one or two steps.
                while (data == DependencyProperty.UnsetValue)
                {
                    // Retrieve the next visual from the top of the list
                    if (element != null)
                    {
                        // Try to retrieve the corresponding data object
                        // from the ItemContainerGenerator
                        data = source.ItemContainerGenerator.ItemFromContainer(element);

                        // If this hit is not an item, move the hit test up
                        // to the next level in the visual tree and try again
                        if (data == DependencyProperty.UnsetValue)
                        {
                            element = VisualTreeHelper.GetParent(element) as UIElement;
                        }

                        // Stop searching if we reach the top of the
                        // listbox without finding an item under the cursor 
                        if (element == null || element == source)
                        {
                            return null;
                        }
                    }
                }

                // We found the item under the cursor
                if (data != DependencyProperty.UnsetValue)
                    return data;
            }
            return null;
        }
    }
}
