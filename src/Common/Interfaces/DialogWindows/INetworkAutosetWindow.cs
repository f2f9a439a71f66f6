/*
 * Network autoset window contract; its bool Result is separate from the nullable ShowDialog
 * return.
 */
using System;

namespace Common.Interfaces.DialogWindows
{
    public interface INetworkAutosetWindow
    {
        void Close();

        bool? ShowDialog();

        bool Result { get; }

        event EventHandler Closed;
    }
}
