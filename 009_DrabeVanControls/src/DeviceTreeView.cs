using System.Windows.Controls;

namespace DrabeVan.Controls
{
    /// <summary>
    /// Tree of the devices found (devices, their cluster slaves, simulators); the selected
    /// device is opened with a double click.
    /// </summary>
    public class DeviceTreeView : TreeView
    {
    }
}
