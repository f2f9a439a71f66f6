using System;

namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The popup that changes the password of a user.
    /// </summary>
    public interface IChangePasswordDialogWindow
    {
        object DataContext { get; set; }
        bool? ShowDialog();
        event EventHandler Closed;
    }
}
