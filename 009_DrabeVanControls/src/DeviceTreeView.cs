using System.Windows;
using System.Windows.Controls;
using AbstractTaskTreeControl;

namespace DrabeVan.Controls
{
    /// <summary>
    /// Tree of the devices found (devices, their cluster slaves, simulators); the selected
    /// device is opened with a double click. SelectedDevice follows the selected row both ways.
    /// </summary>
    public class DeviceTreeView : TreeView
    {
        public static readonly DependencyProperty SelectedDeviceProperty = DependencyProperty.Register("SelectedDevice", typeof(object), typeof(DeviceTreeView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => TreeViewHelper.SelectItem((TreeView)d, e.NewValue, true)));

        public object SelectedDevice
        {
            get { return GetValue(SelectedDeviceProperty); }
            set { SetValue(SelectedDeviceProperty, value); }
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
        }
    }
}
