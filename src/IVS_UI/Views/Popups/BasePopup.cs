using System.Windows;
using UIController.ViewModels.Base;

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

        /// <summary>
        /// A popup subscribes these to Loaded and Unloaded to close when its view model asks.
        /// </summary>
        protected void OnPopupLoaded(object sender, RoutedEventArgs e)
        {
            var ivsPopupViewModelBase = DataContext as IvsPopupViewModelBase;
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose += Close;
            }
        }

        protected void OnPopupUnloaded(object sender, RoutedEventArgs e)
        {
            var ivsPopupViewModelBase = DataContext as IvsPopupViewModelBase;
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose -= Close;
            }
        }

        /// <summary>
        /// Only the first close request sets DialogResult.
        /// </summary>
        protected void Close(bool dialogResult)
        {
            if (DialogResult == null)
            {
                DialogResult = dialogResult;
            }

            Close();
        }
    }
}
