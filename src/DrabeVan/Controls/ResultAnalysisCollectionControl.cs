/*
 * Shows the task's result analysis items in the templated list box part and keeps the list's
 * selection and CurrentTreeItem in step both ways, for IResultAnalysisType items only. Both
 * OnApplyTemplate and a change of Task set the list's items, so these may happen in either order.
 * When the task reports that its items were transformed, a fresh template selector is applied.
 * Pressing Delete in the list finds a LabelList inside the selected list item and asks it to
 * delete the node.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Common.Interfaces.DomainObjects;
using ListBox = System.Windows.Controls.ListBox;

namespace DrabeVan.Controls
{
    public class ResultAnalysisCollectionControl : SolverelControl
    {
        private ListBox _listBox;

        public static readonly DependencyProperty CurrentTreeItemProperty =
        DependencyProperty.Register("CurrentTreeItem", typeof(object), typeof(ResultAnalysisCollectionControl), new UIPropertyMetadata(OnCurrentTreeItemChanged));

        public static readonly DependencyProperty TaskProperty =
            DependencyProperty.Register("Task", typeof(ITaskType), typeof(ResultAnalysisCollectionControl), new PropertyMetadata(OnTaskChanged));
        /// <summary>
        /// Set as the search passes each ListBoxItem, so a LabelList matches only when the last
        /// item visited before it was selected. It keeps its value between searches.
        /// </summary>
        private bool thisOne;

        #region Treeview funcs

        /// <summary>
        /// Depth-first search of the visual tree that returns the first LabelList met while the
        /// selected flag is on, or null.
        /// </summary>
        private LabelList FindVisualChild(DependencyObject obj)
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is ListBoxItem)
                {
                    thisOne = (child as ListBoxItem).IsSelected;
                }
                if (child != null && child is LabelList && thisOne)
                    return (LabelList)child;
                LabelList childItem = FindVisualChild(child);
                if (childItem != null) 
                    return childItem;
            }
            return null;
        }


        private void OnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Delete)
            {
                var labelList =FindVisualChild(this);
                if (labelList != null)
                {
                    labelList.DeleteFullNode(sender, keyEventArgs);
                }
            }
        }

        public object CurrentTreeItem
        {
            // Read only inside the class, where the selection handler compares against it.
            private get { return GetValue(CurrentTreeItemProperty); }
            set { SetValue(CurrentTreeItemProperty, value); }
        }

        #endregion
        public ITaskType Task
        {
            get { return (ITaskType)GetValue(TaskProperty); }
            set { SetValue(TaskProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _listBox = (ListBox)GetTemplateChild("listBox");
            if (_listBox != null)
            {
                _listBox.PreviewKeyDown += OnKeyDown;
                if (Task != null)
                {
                    _listBox.ItemsSource = Task.ResultAnalysis;
                    // Selects the first analysis, or nothing when the collection is empty.
                    _listBox.SelectedItem = Task.ResultAnalysis.FirstOrDefault();
                }
                // Hooked after the initial selection, so that selection is not copied into
                // CurrentTreeItem.
                _listBox.SelectionChanged += OnSelectedItemChanged;
            }
        }

        private static void OnTaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var resultCollectionControl = d as ResultAnalysisCollectionControl;
            if (resultCollectionControl != null && resultCollectionControl.Task != null)
            {
                if (resultCollectionControl._listBox != null)
                {
                    resultCollectionControl._listBox.ItemsSource = resultCollectionControl.Task.ResultAnalysis;
                }
                // Each newly set task gets this control subscribed to its transformation event.
                resultCollectionControl.Task.TaskItemsWereTransformed += resultCollectionControl.TaskResultAnalysisTransformed;
            }
        }

        private void TaskResultAnalysisTransformed(object sender, System.EventArgs e)
        {
            if (_listBox!=null)
            {
                // A new selector instance changes the property value, so WPF picks the item
                // templates again.
                _listBox.ItemTemplateSelector = new ResultAnalysisTemplateSelector();
            }
        }

        private static void OnCurrentTreeItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var resultCollectionControl = d as ResultAnalysisCollectionControl;
            if (resultCollectionControl != null)
            {
                if ((e.NewValue is IResultAnalysisType))
                {
                    if (resultCollectionControl._listBox != null)
                        (d as ResultAnalysisCollectionControl)._listBox.SelectedItem = e.NewValue;
                }
            }
        }

        private void OnSelectedItemChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            // The reference comparison skips the assignment when the item is already current.
            // Setting it runs OnCurrentTreeItemChanged, which selects the same item again.
            if (selectionChangedEventArgs.AddedItems.Count > 0 && CurrentTreeItem != selectionChangedEventArgs.AddedItems[0]
                && (selectionChangedEventArgs.AddedItems[0] is IResultAnalysisType))
            {
                CurrentTreeItem = selectionChangedEventArgs.AddedItems[0];
            }
        }
    }
}
