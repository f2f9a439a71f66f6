/*
 * General popup contract that exposes only a parameterless CloseWindow Action event, not an
 * EventHandler.
 */
using Common.PopupManager;
using System;
using System.Windows.Controls;

namespace UIController.WindowsInterfaces
{
    public interface IGeneralPurposePopupDialogWindow
    {
        event Action CloseWindow;
    }
}
