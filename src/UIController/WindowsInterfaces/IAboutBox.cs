/*
 * About box contract: a modal ShowDialog, plus a Closed event for cleanup by callers.
 */
using System;

namespace UIController.WindowsInterfaces
{
    public interface IAboutBox
    {
        bool? ShowDialog();

        event EventHandler Closed;
    }
}
