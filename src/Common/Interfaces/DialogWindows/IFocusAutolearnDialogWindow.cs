/*
 * Focus autolearn dialog contract: modal display, plus a Closed event for callers to react to.
 */
using System;

namespace Common.Interfaces.DialogWindows
{
    public interface IFocusAutolearnDialogWindow
    {
        bool? ShowDialog();
        event EventHandler Closed;
    }
}
