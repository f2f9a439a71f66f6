/*
 * Keeps the selection flags of a statistics result list in step with the item chosen in a tree,
 * and exposes display settings as bindable dependency properties. One change callback is
 * registered for both CurrentTreeItem and Results, so the flags are recomputed whichever of the
 * two changes. Results that belong to the chosen image processing tool are marked selected and all
 * others are cleared. The other properties store values for binding.
 */
using Common.Interfaces.DomainObjects;
using System.Windows;

namespace DrabeVan.Controls.StatisticResult
{
    public class StatisticResult : SolverelControl
    {
        #region Dependency Property

        /// <summary>
        /// Registered with OnCurrentTreeItemChanged, so choosing a different tree node marks the
        /// tool results again.
        /// </summary>
        public static readonly DependencyProperty CurrentTreeItemProperty =
            DependencyProperty.Register("CurrentTreeItem", typeof(object), typeof(StatisticResult), new UIPropertyMetadata(OnCurrentTreeItemChanged));

        /// <summary>
        /// Sets IsSelected on each tool result. When the current tree item is an image processing
        /// tool item, a result is selected only if its ParamRefKey2 equals that tool's ParamId. For
        /// any other item, including null, every result is deselected. When Results or its
        /// ToolResults is null nothing is touched, and the flags are applied on the next change
        /// once both are present.
        /// </summary>
        private static void OnCurrentTreeItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as StatisticResult;
            if (control.CurrentTreeItem is IImageProcessingToolTreeItemType && control.Results != null && control.Results.ToolResults != null)
            {
                foreach (var item in control.Results.ToolResults)
                {
                    // Example: with tool ParamId 7, results whose ParamRefKey2 values are 7, 3 and
                    // 7 get true, false and true, so more than one result can be selected.
                    item.IsSelected = item.ParamRefKey2 == (control.CurrentTreeItem as IImageProcessingToolTreeItemType).ImageProcessingTool.ParamId;
                }

            }
            else if (!(control.CurrentTreeItem is IImageProcessingToolTreeItemType) && control.Results != null && control.Results.ToolResults != null)
            {
                foreach (var item in control.Results.ToolResults)
                {
                    item.IsSelected = false;
                }
            }
        }

        public bool IsMultipleResultVisible
        {
            get { return (bool)GetValue(IsMultipleResultVisibleProperty); }
            set { SetValue(IsMultipleResultVisibleProperty, value); }
        }

        public static readonly DependencyProperty IsMultipleResultVisibleProperty =
            DependencyProperty.Register("IsMultipleResultVisible", typeof(bool), typeof(StatisticResult),
            new UIPropertyMetadata());

        public bool? IsConfigurationChecked
        {
            get { return (bool?)GetValue(IsConfigurationCheckedProperty); }
            set { SetValue(IsConfigurationCheckedProperty, value); }
        }

        public static readonly DependencyProperty IsConfigurationCheckedProperty =
            DependencyProperty.Register("IsConfigurationChecked", typeof(bool?), typeof(StatisticResult),
            new UIPropertyMetadata());

        public object CurrentTreeItem
        {
            get { return GetValue(CurrentTreeItemProperty); }
            set { SetValue(CurrentTreeItemProperty, value); }
        }

        public IAttResultType Results
        {
            get { return (IAttResultType)GetValue(ResultsProperty); }
            set { SetValue(ResultsProperty, value); }
        }

        /// <summary>
        /// Shares OnCurrentTreeItemChanged with CurrentTreeItem, so assigning a new result set
        /// applies the current tree selection to it straight away.
        /// </summary>
        public static readonly DependencyProperty ResultsProperty =
            DependencyProperty.Register("Results", typeof(IAttResultType), typeof(StatisticResult),
            new UIPropertyMetadata(OnCurrentTreeItemChanged));

        public int IarId
        {
            get { return (int)GetValue(IarIdProperty); }
            set { SetValue(IarIdProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IarId.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IarIdProperty =
            DependencyProperty.Register("IarId", typeof(int), typeof(StatisticResult),
            new UIPropertyMetadata());

        public ITaskType Task
        {
            get { return (ITaskType)GetValue(TaskProperty); }
            set { SetValue(TaskProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Task.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TaskProperty =
            DependencyProperty.Register("Task", typeof(ITaskType), typeof(StatisticResult), new UIPropertyMetadata());

        public Visibility SingleResultViewVisibility
        {
            get { return (Visibility)GetValue(SingleResultViewVisibilityProperty); }
            set { SetValue(SingleResultViewVisibilityProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SingleResultViewVisibility.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SingleResultViewVisibilityProperty =
            DependencyProperty.Register("SingleResultViewVisibility", typeof(Visibility), typeof(StatisticResult),
            new UIPropertyMetadata(OnSingleResViewVisChanged));

        private static void OnSingleResViewVisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
    }
}
