using System;

namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The popup that asks the password at the start of the application.
    /// </summary>
    public interface IStartupPasswordDialogWindow
    {
        object DataContext { get; set; }
        bool? ShowDialog();
        event EventHandler Closed;
    }
}
