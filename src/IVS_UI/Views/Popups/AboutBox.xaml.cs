/*
 * Shows the given text in a popup that closes from its OK handler through the plain Window.Close,
 * without setting any dialog result.
 */
using System.Windows;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for AboutBox.xaml
    /// </summary>
    public partial class AboutBox : BasePopup, IAboutBox
    {
        public AboutBox(string text)
        {
            InitializeComponent();
            AboutText.Text = text;
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
