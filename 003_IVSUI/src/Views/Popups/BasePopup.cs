using System.Windows;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Base window of the program's popups and dialogs: sized to its content and kept off the
    /// taskbar, since it is always shown over the main window.
    /// </summary>
    public class BasePopup : Window
    {
        public BasePopup()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
        }
    }
}
