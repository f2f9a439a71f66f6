/*
 * Device tree whose selected row is mirrored into the two-way bindable SelectedDevice, and which
 * hands a view model commands to restore expansion and selection after its item list is refilled.
 * The commands and the ExpandedItems collection exist only after Loaded and stay null before it.
 * GetExpandedItemsCommand records which root devices are expanded, ExpandItemCommand expands one
 * given device, and SetSelectedItemCommand selects one, each working on the rows built at that
 * moment.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AbstractTaskTreeControl;
using Common.Interfaces.Device;
using GalaSoft.MvvmLight.CommandWpf;

namespace DrabeVan.Controls
{
    /// <summary>
    /// Tree of the devices found (devices, their cluster slaves, simulators); the selected
    /// device is opened with a double click. SelectedDevice follows the selected row both ways.
    /// Once loaded, it hands its view model the commands that keep a refreshed list's expanded
    /// devices (GetExpandedItemsCommand fills ExpandedItems, ExpandItemCommand expands one) and
    /// its selected row (SetSelectedItemCommand).
    /// </summary>
    public class DeviceTreeView : TreeView
    {
        /// <summary>
        /// A new SelectedDevice value, set by a binding or by the selection handler below, selects
        /// its row through TreeViewHelper.SelectItem; binding two-way by default lets a view model
        /// read the user's choice without setting Mode.
        /// </summary>
        public static readonly DependencyProperty SelectedDeviceProperty = DependencyProperty.Register("SelectedDevice", typeof(object), typeof(DeviceTreeView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => TreeViewHelper.SelectItem((TreeView)d, e.NewValue, true)));
        public static readonly DependencyProperty SetSelectedItemCommandProperty = DependencyProperty.Register("SetSelectedItemCommand", typeof(ICommand), typeof(DeviceTreeView));
        public static readonly DependencyProperty ExpandItemCommandProperty = DependencyProperty.Register("ExpandItemCommand", typeof(ICommand), typeof(DeviceTreeView));
        public static readonly DependencyProperty GetExpandedItemsCommandProperty = DependencyProperty.Register("GetExpandedItemsCommand", typeof(ICommand), typeof(DeviceTreeView));
        /// <summary>
        /// Holds the snapshot that GetExpandedItemsCommand fills; it is a new, empty collection
        /// created on each Loaded.
        /// </summary>
        public static readonly DependencyProperty ExpandedItemsProperty = DependencyProperty.Register("ExpandedItems", typeof(ObservableCollection<IIVSDevice>), typeof(DeviceTreeView));

        public object SelectedDevice
        {
            get { return GetValue(SelectedDeviceProperty); }
            set { SetValue(SelectedDeviceProperty, value); }
        }

        public ICommand SetSelectedItemCommand
        {
            get { return (ICommand)GetValue(SetSelectedItemCommandProperty); }
            set { SetValue(SetSelectedItemCommandProperty, value); }
        }

        public ICommand ExpandItemCommand
        {
            get { return (ICommand)GetValue(ExpandItemCommandProperty); }
            set { SetValue(ExpandItemCommandProperty, value); }
        }

        public ICommand GetExpandedItemsCommand
        {
            get { return (ICommand)GetValue(GetExpandedItemsCommandProperty); }
            set { SetValue(GetExpandedItemsCommandProperty, value); }
        }

        public ObservableCollection<IIVSDevice> ExpandedItems
        {
            get { return (ObservableCollection<IIVSDevice>)GetValue(ExpandedItemsProperty); }
            set { SetValue(ExpandedItemsProperty, value); }
        }

        public DeviceTreeView()
        {
            // A row cleared on its way to another selects nothing.
            SelectedItemChanged += (sender, e) =>
            {
                if (e.NewValue != null)
                {
                    SelectedDevice = e.NewValue;
                }
            };
            Loaded += (sender, e) =>
            {
                // Loaded runs again whenever the control is reloaded, so the collection and all
                // three commands are replaced each time, and any earlier snapshot is lost.
                ExpandedItems = new ObservableCollection<IIVSDevice>();
                // A list refilled just before has its rows made by UpdateLayout.
                SetSelectedItemCommand = new RelayCommand<object>(item =>
                {
                    UpdateLayout();
                    TreeViewHelper.SelectItem(this, item, true);
                });
                ExpandItemCommand = new RelayCommand<object>(item =>
                {
                    UpdateLayout();
                    // The tree's own generator gives rows only for top-level items, so a nested
                    // item gets null here and stays collapsed.
                    var row = ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                    if (row != null)
                    {
                        row.IsExpanded = true;
                    }
                });
                GetExpandedItemsCommand = new RelayCommand(() =>
                {
                    // Clearing first makes each call a fresh snapshot rather than a growing list.
                    ExpandedItems.Clear();
                    // Only top-level IIVSDevice items whose row exists and is expanded are kept; a
                    // row not yet generated yields null, which does not equal true, so its device
                    // is skipped.
                    foreach (IIVSDevice device in Items.OfType<IIVSDevice>().Where(device => (ItemContainerGenerator.ContainerFromItem(device) as TreeViewItem)?.IsExpanded == true))
                    {
                        ExpandedItems.Add(device);
                    }
                });
            };
        }
    }
}
