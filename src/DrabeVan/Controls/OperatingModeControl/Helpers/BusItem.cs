/*
 * Draws one bus as a styled WPF content control on a designer canvas and ties it to the canvas's
 * selection and to the DesignerItem elements nested in its visual tree. A mouse press updates
 * selection on the parent ExtendedCanvas. When the template's InputsList part has loaded, the
 * control subscribes to its DataContext's PropertyChanged and raises TemplateApplied. A
 * "SelectedItem" change on the data context then clears focus on child items. SetSelectedItem goes
 * the other way, writing a chosen child's DataContext into the data context as IFieldbus.
 * IsEnabled changes are watched through a DependencyPropertyDescriptor so that disabling the
 * control drops its focus and canvas selection.
 */
namespace DrabeVan.Controls.OperatingModeControl.Helpers
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Input;

    using Common.Interfaces.DomainObjects;

    using ApplicationDiagnostics;

    using IVS_UI.Controls.OperatingModeControl.Helpers;

    #endregion

    [TemplatePart(Name = "PART_DragThumb", Type = typeof(DragThumb))]
    public sealed class BusItem : ContentControl, ISelectable, ICanvasItem, IMovable
    {
        #region Events
        /// <summary>
        /// Raised by OnTemplateApplied only once the template's InputsList has loaded, after the
        /// DataContext subscription is in place; it can fire again whenever the template is
        /// reapplied.
        /// </summary>
        public event EventHandler TemplateApplied;
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Defaults to Visible while OutputsVisibility defaults to Collapsed, so a new item shows
        /// its inputs only; the change callback keeps the two panels from both being visible.
        /// </summary>
        public static readonly DependencyProperty InputsVisibilityProperty =
            DependencyProperty.Register("InputsVisibility", typeof(Visibility), typeof(BusItem),
                                         new UIPropertyMetadata(Visibility.Visible, OnInputsVisibilityChanged));

        public static readonly DependencyProperty OutputsVisibilityProperty =
            DependencyProperty.Register("OutputsVisibility", typeof(Visibility), typeof(BusItem),
                                         new UIPropertyMetadata(Visibility.Collapsed, OnOutputsVisibilityChanged));

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected",
                                        typeof(bool),
                                        typeof(BusItem),
                                        new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsFocusedProperty =
           DependencyProperty.Register("IsFocused",
                                       typeof(bool),
                                       typeof(BusItem),
                                       new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ItemNameProperty =
            DependencyProperty.Register("ItemName",
                                         typeof(string),
                                         typeof(BusItem),
                                         new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty DiagnosticsProperty =
            DependencyProperty.Register("Diagnostics",
                                         typeof(Diagnostics),
                                         typeof(BusItem),
                                         new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Attached property with no metadata, so its default is null; it is read and written
        /// through GetDragThumbTemplate and SetDragThumbTemplate on any UIElement.
        /// </summary>
        public static readonly DependencyProperty DragThumbTemplateProperty =
            DependencyProperty.RegisterAttached("DragThumbTemplate", typeof(ControlTemplate), typeof(BusItem));

        #endregion

        #region Constructors
        public BusItem()
        {
            // The style is looked up by key in the application resources on every construction;
            // the cast throws if that entry exists but is not a Style.
            this.Style = (Style)System.Windows.Application.Current.Resources["BusSubordinateItemStyle"];

            DependencyPropertyDescriptor isEnabledDescriptor =
                    DependencyPropertyDescriptor.FromProperty(UIElement.IsEnabledProperty, typeof(UIElement));
            // Loaded can fire more than once as the control leaves and re-enters the tree, so the
            // handler is removed before being added to avoid a double registration.
            this.Loaded += (s, e) =>
            {
                isEnabledDescriptor.RemoveValueChanged(this, (onIsEnabledChanged));
                isEnabledDescriptor.AddValueChanged(this, (onIsEnabledChanged));
            };
            // AddValueChanged keeps a reference to this control, so unhooking on Unloaded lets a
            // removed item be collected.
            this.Unloaded += (s, e) => isEnabledDescriptor.RemoveValueChanged(this, (onIsEnabledChanged));
        }
        #endregion

        #region Public Properties

        public Visibility InputsVisibility
        {
            get { return (Visibility)GetValue(InputsVisibilityProperty); }
            set { SetValue(InputsVisibilityProperty, value); }
        }

        public int Number
        {
            get;
            set;
        }

        public Visibility OutputsVisibility
        {
            get { return (Visibility)GetValue(OutputsVisibilityProperty); }
            set { SetValue(OutputsVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or Sets If the bus item is focused or not
        /// </summary>
        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            set { SetValue(IsFocusedProperty, value); }
        }

        /// <summary>
        /// Gets or Sets the Diagnostic Item Object
        /// </summary>
        public Diagnostics Diagnostics
        {
            get { return (Diagnostics)GetValue(DiagnosticsProperty); }
            set { SetValue(DiagnosticsProperty, value); }
        }

        /// <summary>
        /// Get or sets the item name
        /// </summary>
        public string ItemName
        {
            get { return (string)GetValue(ItemNameProperty); }
            set { SetValue(ItemNameProperty, value); }
        }

        /// <summary>
        /// Get or Sets of this bus item is selected or not
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Gets the parent message designer Item
        /// </summary>
        public DesignerItem MessageDesignerItem
        {
            get
            {
                // Scans the visual tree twice, once for Any and once for First. It returns the
                // first descendant DesignerItem in depth-first order whose DataContext is the same
                // reference as this control's, or null if none matches.
                if (this.AllDesignerItems.Any(s => s.DataContext == this.DataContext))
                {
                    return this.AllDesignerItems.First(s => s.DataContext == this.DataContext);
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the List of Output DesignerItem
        /// </summary>
        public IEnumerable<DesignerItem> OutputDesignerItem
        {
            get
            {
                // Filters AllDesignerItems to those whose DataContext implements IOutputType; the
                // result is lazy and is re-evaluated against the current tree each time it is
                // enumerated.
                return this.AllDesignerItems.Where(s => s.DataContext is IOutputType);
            }
        }

        /// <summary>
        /// Gets the List of All DesignerItem
        /// </summary>
        public IEnumerable<DesignerItem> AllDesignerItems
        {
            get
            {
                // Not cached: each enumeration walks the visual tree again, so the items found
                // depend on what is realized at that moment.
                return FindVisualChildren<DesignerItem>(this);
            }
        }
        /// <summary>
        /// Gets or Sets if the drop connection is over on this control or not
        /// </summary>
        public bool IsDragConnectionOver
        {
            // Plain CLR property with no change notification, so bindings to it do not update when
            // it is set.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Selected Item
        /// </summary>
        public DesignerItem SelectedItem
        {
            // Written by SetSelectedItem; it is not cleared by the mouse or IsEnabled handlers.
            get;
            set;
        }
        #endregion

        #region Callbacks
        /// <summary>
        /// Setting InputsVisibility to Visible collapses OutputsVisibility, which runs the other
        /// callback with Collapsed and stops there, so there is no loop. Setting either one to
        /// Collapsed or Hidden leaves the other alone, so both can be hidden at once.
        /// </summary>
        private static void OnInputsVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Visibility newVal = (Visibility)e.NewValue;
            if (newVal == Visibility.Visible)
            {
                BusItem info = d as BusItem;
                info.OutputsVisibility = Visibility.Collapsed;
            }
        }

        private static void OnOutputsVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Visibility newVal = (Visibility)e.NewValue;
            if (newVal == Visibility.Visible)
            {
                BusItem info = d as BusItem;
                info.InputsVisibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region Dependency Property Implementation
        public static ControlTemplate GetDragThumbTemplate(UIElement element)
        {
            return (ControlTemplate)element.GetValue(DragThumbTemplateProperty);
        }

        public static void SetDragThumbTemplate(UIElement element, ControlTemplate value)
        {
            element.SetValue(DragThumbTemplateProperty, value);
        }

        #endregion

        #region Mouse Down 

        /// <summary>
        /// A press anywhere on the item, including on its children, runs this tunnelling handler
        /// first, so selection is updated before the children see the event.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            //selecting the control
            ExtendedCanvas parent = VisualTreeHelper.GetParent(this) as ExtendedCanvas;
            // Focus is set even when the parent is not an ExtendedCanvas; in that case selection
            // is left untouched.
            this.IsFocused = true;
            if (parent != null)
            {
                parent.SetSelectedItem(this);
                // With Ctrl or Shift held, the press toggles this item in and out of the canvas's
                // multi-selection. For example, a Ctrl-press on a selected item deselects it and
                // removes it from SelectedItems.
                if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0)
                {
                    if (this.IsSelected)
                    {
                        this.IsSelected = false;
                        parent.SelectedItems.Remove(this);
                    }
                    else
                    {
                        this.IsSelected = true;
                        parent.SelectedItems.Add(this);
                    }
                }
                else
                {
                    // A plain press on an unselected item replaces the whole selection with this
                    // item. A plain press on an already selected item keeps any existing
                    // multi-selection.
                    if (!this.IsSelected)
                    {
                        foreach (ISelectable item in parent.SelectedItems)
                        {
                            item.IsSelected = false;
                        }
                        parent.SelectedItems.Clear();
                        this.IsSelected = true;
                        parent.SelectedItems.Add(this);
                    }
                }
            }
            // The event is left unhandled so the press still tunnels to the child elements and
            // reaches the normal MouseDown handlers.
            e.Handled = false;
        }
        #endregion

        #region Overrides

        //called when the template is applied
        public override void OnApplyTemplate()
        {
            // Same remove-then-add pattern as in Loaded, because the template can be applied
            // before the control is loaded.
            DependencyPropertyDescriptor dpd =
                    DependencyPropertyDescriptor.FromProperty(UIElement.IsEnabledProperty, typeof(UIElement));
            dpd.RemoveValueChanged(this, (onIsEnabledChanged));
            dpd.AddValueChanged(this, (onIsEnabledChanged));

            // If the template has no ItemsControl named InputsList, OnTemplateApplied is never
            // called from here, so TemplateApplied is not raised and the DataContext is not
            // subscribed.
            ItemsControl iC = this.GetTemplateChild("InputsList") as ItemsControl;
            
            //if the Control InputsList is not null, 
            //then we are sure that template has been loaded
            //so subscribe to the event
            if (iC != null && !iC.IsLoaded)
            {
                // The inputs list has not loaded yet, so notification waits for its Loaded event,
                // when its content exists.
                iC.Loaded += (s, e) =>
                {
                    this.OnTemplateApplied();
                };
            }
            else if(iC != null)
            {
                this.OnTemplateApplied();
            }
        }
        #endregion

        #region Private Method

        private void OnTemplateApplied()
        {
            // A non-null DataContext must implement INotifyPropertyChanged for these casts to
            // succeed. Unsubscribing first keeps a reapplied template from attaching the handler
            // twice.
            if (this.DataContext != null)
            {
                (this.DataContext as INotifyPropertyChanged).PropertyChanged -= this.BusItem_PropertyChanged;
                (this.DataContext as INotifyPropertyChanged).PropertyChanged += this.BusItem_PropertyChanged;
            }

            // Send the Event to all the Subscriber
            if (TemplateApplied != null)
            {
                TemplateApplied(this, EventArgs.Empty);
            }
        }

        private void BusItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the data context's "SelectedItem" property is handled; every other property
            // change is ignored.
            if (e.PropertyName == "SelectedItem")
            {
                //reset the focus on all other designer item
                DesignerItem currentDesignerItem = this.AllDesignerItems.FirstOrDefault(s => s.DataContext == (this.DataContext as IFieldbus).SelectedItem);

                // Focus on the other items is cleared only when the newly selected object has no
                // visible DesignerItem here. For example, if SelectedItem is set to null, every
                // child item loses focus. When a visible match exists, focus is left as it is.
                if (currentDesignerItem == null || !currentDesignerItem.IsVisible)
                {
                    foreach (var item in AllDesignerItems)
                    {
                        DesignerItem designerItem = item as DesignerItem;
                        if (designerItem != null && designerItem != currentDesignerItem)
                        {
                            designerItem.IsFocused = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the list of all the child of the parent depObj
        /// of the type T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="depObj"></param>
        /// <returns></returns>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            // A null root yields nothing. Otherwise the walk is depth-first pre-order: for a tree
            // A with children B (holding C) and D, all of type T, it yields B, C, D. Nested
            // iterators are created per level as enumeration proceeds.
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Event Handler for the Is Enabled property
        /// On Changing it to false this will reset the focus and the selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void onIsEnabledChanged(object sender, EventArgs eventArgs)
        {
            // Only the change to disabled is handled; re-enabling restores neither focus nor
            // selection.
            if (!this.IsEnabled)
            {
                // The visual parent must be a DesignerCanvas here, since parentCanvas is
                // dereferenced without a null check.
                DesignerCanvas parentCanvas = VisualTreeHelper.GetParent(this) as DesignerCanvas;
                this.IsFocused = false;
                // Reference comparison of the canvas's selected object with this item's data; the
                // canvas selection is cleared only if it points at this item.
                if (parentCanvas.SelectedItem == this.DataContext)
                {
                    //on disabling reset the property to null
                    parentCanvas.SetSelectedItem(null);
                }
            }
        }

        /// <summary>
        /// Sets the Focus on this particular designer Item and reset all other
        /// designer items, and informs the ViewModels
        /// </summary>
        /// <param name="designerItem"> Designer Item</param>
        public void SetSelectedItem(DesignerItem designerItem)
        {
            // Every descendant DesignerItem except the given one is unfocused; the given item's
            // own IsFocused is not changed here.
            this.SelectedItem = designerItem;    
            foreach (var item in AllDesignerItems)
            {
                DesignerItem item1 = item as DesignerItem;
                if (item1 != null && item1 != designerItem)
                {
                    item1.IsFocused = false;
                }
            }

            // Requires the DataContext to implement IFieldbus. If the view model raises
            // PropertyChanged for SelectedItem, that change comes back through
            // BusItem_PropertyChanged.
            if (designerItem != null)
            {
                (this.DataContext as IFieldbus).SelectedItem = designerItem.DataContext;
            }
            else
            {
                (this.DataContext as IFieldbus).SelectedItem = null;
            }
        }

        /// <summary>
        /// Explicit interface implementation that exposes the element's own DataContext to code
        /// working through ICanvasItem.
        /// </summary>
        object ICanvasItem.DataContext
        {
            get
            {
                return this.DataContext;
            }
        }
        #endregion
    }
}
