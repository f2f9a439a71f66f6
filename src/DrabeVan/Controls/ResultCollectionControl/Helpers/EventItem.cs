/*
 * Item shown on a ResultCollectionCanvas that takes part in the canvas's selection, exposes the
 * left and right connectors of the ConnectorDecorator in its template, and tells listeners through
 * TemplateApplied once that decorator is loaded. A mouse press focuses the item, makes it the
 * canvas's selected item and updates the canvas's multi-selection list. Disabling the item drops
 * its focus and clears the canvas's selected item when that matches this item's DataContext. The
 * IsEnabled watch is maintained by the constructor's Loaded and Unloaded handlers and by
 * OnApplyTemplate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DrabeVan.Controls.OperatingModeControl.Helpers;
using IVS_UI.Controls.OperatingModeControl.Helpers;
using ConnectorDecorator = IVS_UI.Controls.OperatingModeControl.Helpers.ConnectorDecorator;

namespace DrabeVan.Controls.ResultCollectionControl.Helpers
{
    public sealed class EventItem : ContentControl, ISelectable, ICanvasItem
    {
        public static readonly DependencyProperty ConnectorDecoratorTemplateProperty =
            DependencyProperty.RegisterAttached("ConnectorDecoratorTemplate", typeof(ControlTemplate), typeof(EventItem));

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(EventItem), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.Register("IsFocused", typeof(bool), typeof(EventItem), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ItemNameProperty =
            DependencyProperty.Register("ItemName", typeof(string), typeof(EventItem), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty DragThumbTemplateProperty =
            DependencyProperty.RegisterAttached("DragThumbTemplate", typeof(ControlTemplate), typeof(EventItem));

        public static readonly DependencyProperty IsDragConnectionOverProperty =
            DependencyProperty.Register("IsDragConnectionOver", typeof(bool), typeof(EventItem),
                                        new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Null until OnApplyTemplate finds the ConnectorDecoratorControl part. LeftConnector and
        /// RightConnector read through it and throw while it is null.
        /// </summary>
        private IVS_UI.Controls.OperatingModeControl.Helpers.ConnectorDecorator _connectorDecorator;
        public EventItem()
        {
            Style = (Style) Application.Current.Resources["EventItemStyle"];

            // Descriptor for IsEnabled as declared on UIElement, used to get change notices for
            // this one instance.
            var prop =
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(IsEnabledProperty, typeof(UIElement));
            Loaded += (s, e) =>
            {
                prop.RemoveValueChanged(this, onIsEnabledChanged);
                prop.AddValueChanged(this, onIsEnabledChanged);
            };
            Unloaded += (s, e) => prop.RemoveValueChanged(this, onIsEnabledChanged);
        }

        public event EventHandler TemplateApplied;
        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            set { SetValue(IsFocusedProperty, value); }
        }

        public string ItemName
        {
            get { return (string)GetValue(ItemNameProperty); }
            set { SetValue(ItemNameProperty, value); }
        }

        #region Implementation of ICanvasItem

        public int Number { get; set; }

        public Connector LeftConnector
        {
            get { return _connectorDecorator.LeftConnector; }
        }

        public Connector RightConnector
        {
            get { return _connectorDecorator.RightConnector; }
        }

        /// <summary>
        /// The explicit implementation returns this element's DataContext through the interface.
        /// </summary>
        object ICanvasItem.DataContext
        {
            get { return DataContext; }
        }
    
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool IsDragConnectionOver
        {
            get { return (bool)GetValue(IsDragConnectionOverProperty); }
            set { SetValue(IsDragConnectionOverProperty, value); }
        }

        #endregion

        /// <summary>
        /// Accessors for the attached templates, which may be set on any UIElement, not only on an
        /// EventItem.
        /// </summary>
        public static ControlTemplate GetConnectorDecoratorTemplate(UIElement element)
        {
            return (ControlTemplate)element.GetValue(ConnectorDecoratorTemplateProperty);
        }

        public static void SetConnectorDecoratorTemplate(UIElement element, ControlTemplate value)
        {
            element.SetValue(ConnectorDecoratorTemplateProperty, value);
        }

        public static ControlTemplate GetDragThumbTemplate(UIElement element)
        {
            return (ControlTemplate)element.GetValue(DragThumbTemplateProperty);
        }

        public static void SetDragThumbTemplate(UIElement element, ControlTemplate value)
        {
            element.SetValue(DragThumbTemplateProperty, value);
        }

        public override void OnApplyTemplate()
        {
            // Watches IsEnabled through a descriptor, with one handler at most; it is released
            // when the item unloads and taken again when it loads.
            var prop =
                System.ComponentModel.DependencyPropertyDescriptor.FromProperty(IsEnabledProperty, typeof(UIElement));
            prop.RemoveValueChanged(this, onIsEnabledChanged);
            prop.AddValueChanged(this, onIsEnabledChanged);
            // The as cast leaves the field null when the part is missing or has another type.
            _connectorDecorator = GetTemplateChild("ConnectorDecoratorControl") as IVS_UI.Controls.OperatingModeControl.Helpers.ConnectorDecorator;
            // If the decorator is not loaded yet, TemplateApplied waits for its Loaded event. If
            // it is already loaded, the event fires at once. With no decorator part, it does not
            // fire here.
            if (_connectorDecorator!=null && !_connectorDecorator.IsLoaded)
            {
                _connectorDecorator.Loaded += (s, e) => 
                {
                    OnTemplateApplied();
                };
            }
            else
            {
                if (_connectorDecorator != null) OnTemplateApplied();
            }

        }
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            this.OnPreviewMouseDown(e);

            // Selection work happens only when the direct visual parent is a
            // ResultCollectionCanvas; otherwise the press only sets IsFocused.
            var parent = VisualTreeHelper.GetParent(this) as ResultCollectionCanvas;
            IsFocused = true;

            if (parent != null)
            {
                // The press makes this item the canvas's selected item before the multi-selection
                // list is updated.
                parent.SetSelectedItem(this);
                // Ctrl or Shift toggles only this item and leaves the others: a selected item is
                // removed, and an unselected one is added.
                if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
                {
                    if (IsSelected)
                    {
                        IsSelected = false;
                        parent.SelectedItems.Remove(this);
                    }
                    else
                    {
                        IsSelected = true;
                        parent.SelectedItems.Add(this);
                    }
                }
                else if (!IsSelected)
                {
                    // A plain press on an unselected item clears every other selection first. A
                    // plain press on an item that is already selected leaves the selection as it
                    // is.
                    foreach (ISelectable item in parent.SelectedItems)
                    {
                        item.IsSelected = false;
                    }
                    parent.SelectedItems.Clear();
                    IsSelected = true;
                    parent.SelectedItems.Add(this);
                }
            }
            // The event is left unhandled so the press keeps routing to ancestors.
            e.Handled = false;
        }


        private void onIsEnabledChanged(object sender, EventArgs eventArgs)
        {
            // Only disabling matters; enabling the item again changes nothing.
            if (IsEnabled == false)
            {
                ResultCollectionCanvas parent =
                    VisualTreeHelper.GetParent(this) as ResultCollectionCanvas;
                IsFocused = false;

                if (parent != null)
                {
                    // The canvas's selected item is compared by reference with DataContext, not
                    // with this element.
                    if (parent.SelectedItem == DataContext)
                        parent.SetSelectedItem(null);
                }
            }
        }

        private void OnTemplateApplied()
        {
            // Fires only when something is listening and the decorator exists.
            if (TemplateApplied != null && _connectorDecorator != null)
            {
                TemplateApplied(this, EventArgs.Empty);
            }
        }
    }
}
