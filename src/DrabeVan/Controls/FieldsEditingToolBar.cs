/*
 * Makes a list box whose items can be dragged out as copies. A bound mouse-left-button-down
 * command hit-tests the pointer, climbs the visual tree to the list item under it, and starts a
 * drag carrying that item. A drag starts only when Task is set and its Att.CurrentIarTools
 * collection holds at least one entry.
 */
using Common.Interfaces.DomainObjects;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DrabeVan.Controls
{
    public class FieldsEditingToolBar : ListBox
    {
        private ICommand _mouseLeftButtonDownCommand;
        public ICommand AddMessageFieldCommand
        {
            get { return (ICommand)GetValue(AddMessageFieldCommandProperty); }
            set { SetValue(AddMessageFieldCommandProperty, value); }
        }

        public ITaskType Task
        {
            get { return (ITaskType)GetValue(TaskProperty); }
            set { SetValue(TaskProperty, value); }
        }

        public ICommand MouseLeftButtonDownCommand
        {
            // Built on first access and reused; it expects the MouseEventArgs of the press as its
            // parameter.
            get { return _mouseLeftButtonDownCommand ?? (_mouseLeftButtonDownCommand = new RelayCommand<MouseEventArgs>(MousLeftButtonDown)); }
        }

        private void MousLeftButtonDown(MouseEventArgs arg)
        {
            object data = GetObjectDataFromPoint(this, arg.GetPosition(this));
            if (data != null && Task.Att.CurrentIarTools.Count > 0)
            {
                // The data format is the full name of FieldsEditingToolBar, so a drop target must
                // ask for that same type to read the item.
                var dragData = new DataObject(typeof(FieldsEditingToolBar), data);
                // DoDragDrop does not return until the drag ends, and it offers only the copy
                // effect.
                DragDrop.DoDragDrop(this, dragData, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Returns the data item whose container holds the point, or null when the hit lands on
        /// nothing, on the list box itself, or outside any item container. ItemFromContainer
        /// returns UnsetValue for elements that are not item containers, and that value drives the
        /// climb toward the parent.
        /// </summary>
        private static object GetObjectDataFromPoint(ListBox source, Point point)
        {
            var element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    // If the parent is not a UIElement, element becomes null and the walk ends
                    // without an item.
                    if (element != null)
                    {
                        data = source.ItemContainerGenerator.ItemFromContainer(element);
                        if (data == DependencyProperty.UnsetValue)
                        {
                            element = VisualTreeHelper.GetParent(element) as UIElement;
                        }
                        // Reaching the list box itself means the point hit its own surface, such
                        // as the border or empty space, rather than an item.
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

        public static readonly DependencyProperty AddMessageFieldCommandProperty = DependencyProperty.Register("AddMessageFieldCommand", typeof(ICommand),
            typeof(FieldsEditingToolBar), new PropertyMetadata());
        public static readonly DependencyProperty TaskProperty = DependencyProperty.Register("Task", typeof(ITaskType),
            typeof(FieldsEditingToolBar), new PropertyMetadata());
    }
}
