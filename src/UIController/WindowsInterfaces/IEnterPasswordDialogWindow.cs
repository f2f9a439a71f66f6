using System;

namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The popup that asks the password of the user to log in (shown with the user as argument).
    /// </summary>
    public interface IEnterPasswordDialogWindow
    {
        object DataContext { get; set; }
        bool? ShowDialog();
        event EventHandler Closed;
    }
}
