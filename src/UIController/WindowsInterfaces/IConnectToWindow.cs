using System;

namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The popup that connects to a device by address or serial port.
    /// </summary>
    public interface IConnectToWindow
    {
        object DataContext { get; set; }
        bool? ShowDialog();
        event EventHandler Closed;
    }
}
