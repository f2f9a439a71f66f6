using System;

namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The popup that uploads a package to several devices.
    /// </summary>
    public interface IMultipleDevicesUpdatePackagePopup
    {
        object DataContext { get; set; }
        bool? ShowDialog();
        event EventHandler Closed;
    }
}
