// Stand-in for the Accordion and AccordionItem controls of the layout toolkit (assembly
// System.Windows.Controls.Layout.Toolkit) that no registry serves. Written from the program's
// calls: an items control of expandable items of which one at a time is selected (expanded), the
// first while none has been chosen, and one always; SelectedItem follows the selected item and
// SelectedItemsChanged reports each change.
using System.Collections.Specialized;
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    public class Accordion : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem",
            typeof(object), typeof(Accordion), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        private bool _isUpdatingSelection;

        public event NotifyCollectionChangedEventHandler SelectedItemsChanged;

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is AccordionItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new AccordionItem();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var accordionItem = (AccordionItem)element;
            accordionItem.ParentAccordion = this;
            if (accordionItem.IsSelected || SelectedItem == null)
            {
                SelectedItem = item;
            }
        }

        /// <summary>
        /// Called by an item whose IsSelected changed: a newly selected item becomes SelectedItem
        /// and the others are closed; the selected item closed by itself is selected again.
        /// </summary>
        internal void OnItemSelectionChanged(AccordionItem accordionItem)
        {
            if (_isUpdatingSelection)
            {
                return;
            }
            var item = ItemContainerGenerator.ItemFromContainer(accordionItem);
            if (item == DependencyProperty.UnsetValue)
            {
                item = accordionItem;
            }
            if (accordionItem.IsSelected)
            {
                SelectedItem = item;
            }
            else if (Equals(SelectedItem, item))
            {
                accordionItem.IsSelected = true;
            }
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var accordion = (Accordion)d;
            accordion._isUpdatingSelection = true;
            try
            {
                foreach (var item in accordion.Items)
                {
                    var container = accordion.ItemContainerGenerator.ContainerFromItem(item) as AccordionItem ?? item as AccordionItem;
                    if (container != null)
                    {
                        container.IsSelected = Equals(item, e.NewValue);
                    }
                }
            }
            finally
            {
                accordion._isUpdatingSelection = false;
            }

            var handler = accordion.SelectedItemsChanged;
            if (handler == null)
            {
                return;
            }
            if (e.OldValue != null)
            {
                handler(accordion, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, e.OldValue));
            }
            if (e.NewValue != null)
            {
                handler(accordion, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, e.NewValue));
            }
        }
    }

    /// <summary>
    /// An item of an Accordion: a header and content that is shown while the item is selected.
    /// </summary>
    public class AccordionItem : Expander
    {
        public static readonly DependencyProperty IsSelectedProperty = Selector.IsSelectedProperty.AddOwner(typeof(AccordionItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        internal Accordion ParentAccordion { get; set; }

        protected override void OnExpanded()
        {
            base.OnExpanded();
            IsSelected = true;
        }

        protected override void OnCollapsed()
        {
            base.OnCollapsed();
            IsSelected = false;
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var accordionItem = (AccordionItem)d;
            accordionItem.IsExpanded = (bool)e.NewValue;
            var accordion = accordionItem.ParentAccordion ?? ItemsControl.ItemsControlFromItemContainer(accordionItem) as Accordion;
            if (accordion != null)
            {
                accordion.OnItemSelectionChanged(accordionItem);
            }
        }
    }
}
