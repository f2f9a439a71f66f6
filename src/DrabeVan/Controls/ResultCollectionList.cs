/*
 * Shows result elements in a ListBox taken from the control template, and keeps the list selection
 * and CurrentTreeItem in step in both directions. Users can delete an element with the Delete key,
 * reorder elements by dragging them within the list, and add a new element by dropping a tool tree
 * item onto the list. Deleting and starting a drag require AdjustabilityConverter.Current.Mode to
 * be true, while dropping does not check it. The key, mouse and drop handlers use _listBox, which
 * is set only in OnApplyTemplate. Each edit to ItemSource is followed by
 * ResultAnalysis.NotifyObjectChanged().
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Common.Helpers;
using Common.Helpers.Converters;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;

namespace DrabeVan.Controls
{
    /// <summary>
    /// <see cref="SolverelControl"/> for displaying a list of result elements and move them from one position to another.
    /// </summary>
    public class ResultCollectionList : SolverelControl
    {
        /// <summary>
        /// Format name for a dragged result element; OnPreviewMouseMove stores the element under it
        /// and OnDrop reads it back, so both must use the same name.
        /// </summary>
        private const string DATA_TYPE = "ResultElement";
        /// <summary>
        /// Template part "listBox"; it is null until OnApplyTemplate runs.
        /// </summary>
        private ListBox _listBox;

        public ResultCollectionList()
        {
            // If the resource under this key is not a Style, the cast gives null and the control
            // has no style.
            Style = (Application.Current.Resources["ResultCollectionListStyle"] as Style);
            KeyDown += OnKeyDown;
            Drop += OnDrop;
            PreviewMouseMove += OnPreviewMouseMove;
        }

        public static readonly DependencyProperty ResultAnalysisProperty =
            DependencyProperty.Register("ResultAnalysis", typeof (IResultAnalysisType), typeof (ResultCollectionList),
                                        new UIPropertyMetadata());

        public static readonly DependencyProperty ItemSourceProperty =
            DependencyProperty.Register("ItemSource", typeof (ObservableCollection<IResultElementType>),
                                        typeof (ResultCollectionList), new UIPropertyMetadata());

        /// <summary>
        /// Changes run OnCurrentTreeItemChanged, which moves the list selection;
        /// ListBoxOnSelectionChanged writes this property in turn.
        /// </summary>
        public static readonly DependencyProperty CurrentTreeItemProperty =
            DependencyProperty.Register("CurrentTreeItem", typeof (object), typeof (ResultCollectionList),
                                        new UIPropertyMetadata(OnCurrentTreeItemChanged));

        public object CurrentTreeItem
        {
            get { return GetValue(CurrentTreeItemProperty); }
            set { SetValue(CurrentTreeItemProperty, value); }
        }

        public IResultAnalysisType ResultAnalysis
        {
            get { return (IResultAnalysisType) GetValue(ResultAnalysisProperty); }
            set { SetValue(ResultAnalysisProperty, value); }
        }

        public ObservableCollection<IResultElementType> ItemSource
        {
            get { return (ObservableCollection<IResultElementType>) GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        /// <summary>
        /// A tree item that wraps a tool selects the first element whose Tool is that tool, or
        /// clears the selection when none matches. A value that is an IImageProcessingToolType is
        /// skipped even if it is also a tree item, and other values leave the selection alone. Null
        /// values and calls before the template is applied are ignored.
        /// </summary>
        private static void OnCurrentTreeItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as ResultCollectionList;

            if (e.NewValue == null || instance._listBox == null)
                return;

            if (!(e.NewValue is IImageProcessingToolType) && e.NewValue is IImageProcessingToolTreeItemType)
            {
                var selectedTool = (e.NewValue as IImageProcessingToolTreeItemType).ImageProcessingTool;

                // First cannot throw here, because Any has just found a match.
                if (instance.ItemSource.Any(s => s.Tool == selectedTool))
                    instance._listBox.SelectedItem = instance.ItemSource.First(s => s.Tool == selectedTool);
                else
                    instance._listBox.SelectedItem = null;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Delete)
                if ((_listBox.SelectedItem != null))
                    if (AdjustabilityConverter.Current.Mode)
                    {
                        ItemSource.Remove(_listBox.SelectedItem as IResultElementType);
                        ResultAnalysis.NotifyObjectChanged();
                    }
        }

        /// <summary>
        /// Drags the selected item, not necessarily the item under the pointer, and only while the
        /// left button is held in adjust mode; DoDragDrop does not return until the drag ends.
        /// </summary>
        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_listBox.SelectedItem == null || !AdjustabilityConverter.Current.Mode)
                return;

            if (e.LeftButton != MouseButtonState.Pressed)
                return;

            var listBoxItem = ((DependencyObject) e.OriginalSource).GetParent<ListBoxItem>();

            // When no ListBoxItem is found from the original source, no drag starts.
            if (listBoxItem == null)
                return;

            var dragData = new DataObject(DATA_TYPE, _listBox.SelectedItem);
            DragDrop.DoDragDrop(listBoxItem, dragData, DragDropEffects.Move);
        }

        /// <summary>
        /// Handles two kinds of data: a result element already in this list, which is moved, and a
        /// DragDropData wrapping a tool tree item, which adds a new element.
        /// </summary>
        private void OnDrop(object sender, DragEventArgs dragEventArgs)
        {
            if (dragEventArgs.Data.GetDataPresent(DATA_TYPE))
            {
                // dest is the data item under the drop point, or null when the point is not over
                // an item.
                object dest = GetObjectDataFromPoint(_listBox, dragEventArgs.GetPosition(_listBox));
                object source = dragEventArgs.Data.GetData(DATA_TYPE);

                if (source is IResultElementType)
                {
                    // Ignores elements that belong to another list and elements dropped onto
                    // themselves.
                    if (!ItemSource.Contains(source) || (dest == source))
                        return;
                }

                if (source is IResultElementType)
                {
                    // The index is taken before removal, from _listBox.Items, and is then applied
                    // to ItemSource, so both must hold the same elements in the same order. For
                    // example, with [A,B,C], dropping A on C gives i=2, then [B,C], then [B,C,A];
                    // dropping C on A gives i=0, then [C,A,B].
                    int i = _listBox.Items.IndexOf(dest);

                    ItemSource.Remove(source as IResultElementType);

                    // i is -1 when dest is null, so an element dropped below the items is
                    // appended.
                    if (i != -1)
                        ItemSource.Insert(i, source as IResultElementType);
                    else
                        ItemSource.Add(source as IResultElementType);

                    _listBox.SelectedItem = source;
                    ResultAnalysis.NotifyObjectChanged();
                }
            }
            if (dragEventArgs.Data.GetDataPresent(typeof (DragDropData)))
            {
                object dragData = dragEventArgs.Data.GetData(typeof (DragDropData));

                var inst = dragData as DragDropData;

                if (inst != null)
                {
                    var iptTreeItem = inst.Item as IImageProcessingToolTreeItemType;

                    // Only non-filter tools are accepted, and a tool is not added twice: any
                    // element whose IIdToolReference RefKey equals the tool's ParamId blocks the
                    // drop.
                    if (iptTreeItem != null && !iptTreeItem.ImageProcessingTool.IsFilter)
                    {
                        if (ItemSource.Any(s => s.Item is IIdToolReference && (s.Item as IIdToolReference).RefKey == iptTreeItem.ImageProcessingTool.ParamId))
                            return;

                        object dest = GetObjectDataFromPoint(_listBox, dragEventArgs.GetPosition(_listBox));

                        int i = _listBox.Items.IndexOf(dest);
                        // The analysis supplies the new element, and it is linked to the tool
                        // before it is inserted at the drop position or appended.
                        IResultElementType element = ResultAnalysis.GetResultElement();
                        element.SetToolReference(iptTreeItem.ImageProcessingTool);

                        if (i != -1)
                            ItemSource.Insert(i, element);
                        else
                            ItemSource.Add(element);

                        _listBox.SelectedItem = element;
                        ResultAnalysis.NotifyObjectChanged();
                    }
                }
                else
                    return;
            }
        }

        /// <summary>
        /// The template must supply a Border named "innerBorder2", because its event is attached
        /// without a null check; "listBox" is checked for null.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _listBox = (ListBox) GetTemplateChild("listBox");
            var border = (Border) GetTemplateChild("innerBorder2");
            // A click on the header border publishes the whole analysis as CurrentTreeItem.
            border.PreviewMouseLeftButtonDown += header_PreviewMouseLeftButtonDown;

            if (_listBox != null)
                _listBox.SelectionChanged += ListBoxOnSelectionChanged;
        }

        private void header_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CurrentTreeItem = ResultAnalysis;
        }

        /// <summary>
        /// Selecting an element publishes its Tool; clearing the selection leaves CurrentTreeItem
        /// unchanged.
        /// </summary>
        private void ListBoxOnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            if (_listBox.SelectedItem != null)
                CurrentTreeItem = (_listBox.SelectedItem as IResultElementType).Tool;
        }

        /// <summary>
        /// Hit-tests the point, then walks up the visual tree until ItemContainerGenerator maps an
        /// element to a data item. It returns null when nothing is hit or when the walk reaches the
        /// ListBox itself or the top of the tree.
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
                            element = VisualTreeHelper.GetParent(element) as UIElement;

                        if (element == null || element == source)
                            return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                    return data;
            }

            return null;
        }
    }
}
