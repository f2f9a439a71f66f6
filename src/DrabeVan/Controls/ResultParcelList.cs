/*
 * Shows an editable list of labels, each with its own inner list of result elements, and turns
 * Delete presses and drag-and-drop into edits on the bound labels and result analysis.
 * OnApplyTemplate must run before the key and drop handlers, because it finds the outer list and
 * header that they use. A drop is placed by hit-testing the outer list for the label under the
 * cursor, then searching that label's container for its inner list and the element under the
 * cursor. Three drag formats are handled: moving an existing result element between labels,
 * reordering labels, and adding a new element from a dragged tool tree item.
 */
namespace DrabeVan.Controls
{
    #region Using Directives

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

    #endregion Using Directives

    public class ResultParcelList : SolverelControl
    {
        #region Constants

        /// <summary>
        /// Data format name for a dragged label, handled by the reorder block of OnDrop.
        /// </summary>
        private const string LABEL_TYPE = "Label";
        /// <summary>
        /// Data format name for an existing result element dragged onto a label.
        /// </summary>
        private const string RESULT_ELEMENT_TYPE = "ResultElement";

        #endregion Constants

        #region Fields

        public static readonly DependencyProperty ResultAnalysisProperty = DependencyProperty.Register(
            "ResultAnalysis", typeof(IResultAnalysisType), typeof(ResultParcelList), new UIPropertyMetadata());

        /// <summary>
        /// Labels shown in the outer list; OnKeyDown and OnDrop look labels up here, and the
        /// reorder block edits it in place.
        /// </summary>
        public static readonly DependencyProperty ItemSourceProperty = DependencyProperty.Register(
            "ItemSource", typeof(ObservableCollection<ILabel>), typeof(ResultParcelList), new UIPropertyMetadata());

        public static readonly DependencyProperty TaskProperty = DependencyProperty.Register(
            "Task", typeof(ITaskType), typeof(ResultParcelList), new PropertyMetadata((PropertyChangedCallback) null));

        /// <summary>
        /// Set to ResultAnalysis when the header border is pressed.
        /// </summary>
        public static readonly DependencyProperty CurrentTreeItemProperty = DependencyProperty.Register(
            "CurrentTreeItem", typeof(object), typeof(ResultParcelList), new UIPropertyMetadata());

        /// <summary>
        /// Outer list taken from the template in OnApplyTemplate; null until the template is
        /// applied.
        /// </summary>
        private ListBox _listBox;

        #endregion Fields

        #region Constructors and Destructors

        public ResultParcelList()
        {
            // The style is looked up by key in the application resources; the `as` cast yields
            // null when the key holds something that is not a Style.
            Style = System.Windows.Application.Current.Resources["ResultParcelListStyle"] as Style;
            KeyDown += OnKeyDown;
            Drop += OnDrop;
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public object CurrentTreeItem
        {
            get { return GetValue(CurrentTreeItemProperty); }
            set { SetValue(CurrentTreeItemProperty, value); }
        }

        public ITaskType Task
        {
            get { return (ITaskType) GetValue(TaskProperty); }
            set { SetValue(TaskProperty, value); }
        }

        public IResultAnalysisType ResultAnalysis
        {
            get { return (IResultAnalysisType) GetValue(ResultAnalysisProperty); }
            set { SetValue(ResultAnalysisProperty, value); }
        }

        public ObservableCollection<ILabel> ItemSource
        {
            get { return (ObservableCollection<ILabel>) GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Deletion needs all three: the Delete key, a selected label, and
        /// AdjustabilityConverter.Current.Mode set to true. The label is removed through
        /// Task.RemoveLabel with the owning ResultAnalysis, and the key is marked handled.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Delete && _listBox.SelectedItem != null && AdjustabilityConverter.Current.Mode)
            {
                // `==` on interface-typed values compares references; First throws when no label
                // in ItemSource is the selected item.
                var label = ItemSource.First(s => s == _listBox.SelectedItem as ILabel);

                Task.RemoveLabel(ResultAnalysis, label);

                keyEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree. A null or empty childName accepts the first T
        /// found. Otherwise a T whose Name differs is passed over and its descendants are not
        /// searched. Returns null for a null parent or when nothing matches.
        /// </summary>
        private static T FindChild<T>(DependencyObject parent, string childName)
            where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            T foundChild = null;

            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var childType = child as T;

                if (childType == null)
                {
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null)
                    {
                        break;
                    }
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;

                    if (frameworkElement != null && (frameworkElement.Name == childName))
                    {
                        foundChild = (T) child;
                        break;
                    }
                }
                else
                {
                    foundChild = (T) child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// The three formats are tested in order, each in its own block; a return inside one block
        /// ends the handler, so later blocks are skipped for that drop.
        /// </summary>
        private void OnDrop(object sender, DragEventArgs dragEventArgs)
        {
            if (dragEventArgs.Data.GetDataPresent(RESULT_ELEMENT_TYPE))
            {
                // The label under the cursor in the outer list, or null over empty space.
                var obj = GetObjectDataFromPoint(_listBox, dragEventArgs.GetPosition(_listBox));

                if (obj is ILabel)
                {
                    var elContainer = GetObjectFromPoint(_listBox, dragEventArgs.GetPosition(_listBox));

                    if (elContainer != null)
                    {
                        // The inner list named "listBox" inside the hovered label's container
                        // holds that label's result elements.
                        var labelListBox = FindChild<ListBox>(elContainer as DependencyObject, "listBox");
                        var elObj = GetObjectDataFromPoint(labelListBox, dragEventArgs.GetPosition(labelListBox));
                        var data = dragEventArgs.Data.GetData(RESULT_ELEMENT_TYPE);

                        // && binds tighter than ||, so the drop is ignored in three cases: no
                        // label in ItemSource holds the dragged element, it is dropped on itself,
                        // or the target label already holds an item whose tool reference has the
                        // dragged element's RefKey.
                        if (data is IResultElementType && (!ItemSource.Any(
                                                               s => s.ResultItems.Contains(data)) || elObj == data) ||
                            (obj as ILabel).ResultItems.Any(
                                s => s.Item is IIdToolReference &&
                                     (s.Item as IIdToolReference).RefKey == (
                                         (data as IResultElementType).Item as IIdToolReference).RefKey))
                        {
                            return;
                        }

                        // IndexOf gives -1 when the drop hits no inner item (elObj null), and the
                        // insert then falls back to position 0.
                        var index = labelListBox.Items.IndexOf(elObj);

                        // The source label is the first one whose ResultItems contains the
                        // element; it is moved into the target label at the computed position.
                        ResultAnalysis.ExpressionType.ReInsertElementToLabel(
                            ItemSource.First(
                                s => s.ResultItems.Contains(data)), obj as ILabel, data as IResultElementType,
                            index != -1
                                ? index
                                : 0);

                        // Selects the item at the position used for the insert: Items[0] when the
                        // fallback 0 applied, otherwise the item at index.
                        labelListBox.SelectedItem = (elObj == null) ? labelListBox.Items[0] : labelListBox.Items.GetItemAt(index);
                    }
                }
            }

            if (dragEventArgs.Data.GetDataPresent(LABEL_TYPE))
            {
                // Target is the label under the cursor; data is the dragged label.
                var elObj = GetObjectDataFromPoint(_listBox, dragEventArgs.GetPosition(_listBox));
                var data = dragEventArgs.Data.GetData(LABEL_TYPE);

                if (!ItemSource.Contains(data) || elObj == data)
                {
                    return;
                }

                // The index is taken before removal. Example: with [A,B,C], dragging A onto C
                // gives 2, removing A leaves [B,C] and inserting at 2 gives [B,C,A]. Dragging C
                // onto A gives 0 and [C,A,B]. A drop on empty space gives -1 and appends.
                var index = _listBox.Items.IndexOf(elObj);

                ItemSource.Remove((ILabel) data);

                if (index != -1)
                {
                    ItemSource.Insert(index, (ILabel) data);
                }
                else
                {
                    ItemSource.Add((ILabel) data);
                }

                _listBox.SelectedItem = data;
                // The reorder edits ItemSource in place, so the analysis is notified explicitly
                // afterwards.
                ResultAnalysis.NotifyObjectChanged();
            }

            // A dragged tool tree item wrapped in DragDropData becomes a new result element in the
            // hovered label.
            if (dragEventArgs.Data.GetDataPresent(typeof (DragDropData)))
            {
                var obj = GetObjectDataFromPoint(_listBox, dragEventArgs.GetPosition(_listBox));

                if (obj is ILabel)
                {
                    var elContainer = GetObjectFromPoint(_listBox, dragEventArgs.GetPosition(_listBox));

                    if (elContainer != null)
                    {
                        var labelListBox = FindChild<ListBox>(elContainer as DependencyObject, "listBox");
                        var dragdropData = dragEventArgs.Data.GetData(typeof(DragDropData));
                        var data = dragdropData as DragDropData;

                        if (data != null)
                        {
                            var iptTreeItem = data.Item as IImageProcessingToolTreeItemType;
                            // The duplicate check below uses the inner list's DataContext as the
                            // label, and skips the drop when it or the tool item is null.
                            var currentLabel = labelListBox.DataContext as ILabel;

                            // Only the ooutcome of a certain IPT may be added 
                            // once per label.
                            if (currentLabel != null && iptTreeItem != null && !currentLabel.ResultItems.Any(s => s.Item is IIdToolReference && (s.Item as IIdToolReference).RefKey == iptTreeItem.ImageProcessingTool.ParamId))
                            {
                                // Position within the hovered label's elements, or -1 when the
                                // cursor is over none of them.
                                var elObj = GetObjectDataFromPoint(labelListBox, dragEventArgs.GetPosition(labelListBox));
                                var index = labelListBox.Items.IndexOf(elObj);
                                // A fresh element from the analysis is tied to the dragged tool,
                                // then inserted at index, or at 0 when nothing was hit.
                                var resultElement = ResultAnalysis.GetResultElement();

                                resultElement.SetToolReference(iptTreeItem.ImageProcessingTool);

                                ResultAnalysis.ExpressionType.InsertElementToLabel(obj as ILabel, resultElement, index != -1 ? index : 0);
                                labelListBox.SelectedItem = (elObj == null) ? labelListBox.Items[0] : labelListBox.Items.GetItemAt(index);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both template parts are required. A cast throws if a part has another type. A missing
        /// header makes the subscription throw, while a missing list leaves _listBox null.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _listBox = (ListBox) GetTemplateChild("listBox");

            var header = (Border) GetTemplateChild("innerBorder2");
            header.PreviewMouseLeftButtonDown += header_PreviewMouseLeftButtonDown;
        }

        /// <summary>
        /// As a tunnelling preview handler on the border, this runs before children inside the
        /// header see the press, making the whole analysis the current tree item.
        /// </summary>
        private void header_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CurrentTreeItem = ResultAnalysis;
        }

        /// <summary>
        /// Hit-tests the point and walks up visual parents until ItemContainerGenerator maps an
        /// element to an item, returning that container element. It returns null when the hit test
        /// misses, or when the walk reaches null or the list itself first.
        /// </summary>
        private static object GetObjectFromPoint(ListBox source, Point point)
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
                    return element;
                }
            }

            return null;
        }

        /// <summary>
        /// Performs the same upward walk as GetObjectFromPoint, but returns the data item bound to
        /// the container instead of the container element.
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

        #endregion Methods
    }
}
