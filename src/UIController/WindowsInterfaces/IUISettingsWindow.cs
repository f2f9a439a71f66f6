using System;

namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The settings popup (the application settings of UiSettingsViewModel).
    /// </summary>
    public interface IUISettingsWindow
    {
        object DataContext { get; set; }
        bool? ShowDialog();
        event EventHandler Closed;
    }
}
