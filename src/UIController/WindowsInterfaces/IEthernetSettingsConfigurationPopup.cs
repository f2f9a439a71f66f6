using System;

namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The popup that edits the ethernet settings of a device (shown with the device as argument).
    /// </summary>
    public interface IEthernetSettingsConfigurationPopup
    {
        object DataContext { get; set; }
        bool? ShowDialog();
        event EventHandler Closed;
    }
}
